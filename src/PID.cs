/*
 * Three PID controllers with the same gains and update rule, for a float, a Vector2 and a Vector3
 * error. Each Update adds error times timeFrame to the running integral and takes the derivative
 * from the change since the previous call.
 */
using UnityEngine;

[System.Serializable]
public class VectorPID
{
	public float pFactor;
	public float iFactor;
	public float dFactor;

	/// <summary>
	/// Both start at zero, so the first derivative is the whole error divided by timeFrame.
	/// </summary>
	float integral;
	float lastError;

	public VectorPID(float pFactor, float iFactor, float dFactor)
	{
		this.pFactor = pFactor;
		this.iFactor = iFactor;
		this.dFactor = dFactor;
	}

	public float Update(float currentError, float timeFrame)
	{
		// timeFrame must be above zero; otherwise the derivative divides by zero. Example: error 2
		// over 0.5 s from a fresh controller gives integral 1 and derivative 4, so output is 2p +
		// 1i + 4d.
		integral += currentError * timeFrame;
		float derivative = (currentError - lastError) / timeFrame;
		lastError = currentError;
		return currentError*pFactor
				+ integral*iFactor
				+ derivative*dFactor;
	}
}

[System.Serializable]
public class Vector2PID
{
	public float pFactor;
	public float iFactor;
	public float dFactor;

	Vector2 integral;
	Vector2 lastError;

	public Vector2PID(float pFactor, float iFactor, float dFactor)
	{
		this.pFactor = pFactor;
		this.iFactor = iFactor;
		this.dFactor = dFactor;
	}

	public Vector2 Update(Vector2 currentError, float timeFrame)
	{
		integral += currentError * timeFrame;
		Vector2 derivative = (currentError - lastError) / timeFrame;
		lastError = currentError;
		return currentError * pFactor
				+ integral * iFactor
				+ derivative * dFactor;
	}
}

[System.Serializable]
public class Vector3PID
{
	public float pFactor;
	public float iFactor;
	public float dFactor;

	Vector3 integral;
	Vector3 lastError;

	public Vector3PID(float pFactor, float iFactor, float dFactor)
	{
		this.pFactor = pFactor;
		this.iFactor = iFactor;
		this.dFactor = dFactor;
	}

	public Vector3 Update(Vector3 currentError, float timeFrame)
	{
		integral += currentError * timeFrame;
		Vector3 derivative = (currentError - lastError) / timeFrame;
		lastError = currentError;
		return currentError * pFactor
				+ integral * iFactor
				+ derivative * dFactor;
	}
}
