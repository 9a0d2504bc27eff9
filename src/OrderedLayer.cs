/*
 * Keeps nested OrderedLayer components in a stacking order taken from the transform hierarchy and
 * turns that order into camera depths. Moving or refreshing a layer renames its sibling group with
 * zero-padded numeric prefixes and re-attaches each member in list order. It then renumbers the
 * whole tree from the layer FindTop returns, so hierarchy order and globalIndex stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrderedLayer : MonoBehaviour {

	private static int BaseDepth = 10;

	public int globalIndex;

	public int localIndex
	{
		get
		{
			if (transform.parent == null)
			{
				return 0;
			}
			List<OrderedLayer> lList = GetMembersOfGroup();
			// Position among siblings that have an OrderedLayer; siblings without one are skipped,
			// so it can differ from the transform's sibling index.
			return lList.IndexOf(this);
		}
	}

	public OrderedLayer FindTop()
	{
		OrderedLayer lParent = this;
		// Climbs while the parent also has an OrderedLayer and stops at the first parent without
		// one, so the result heads the unbroken chain of layers.
		while (lParent.transform.parent != null)
		{
			OrderedLayer lParentLayer = lParent.transform.parent.GetComponent<OrderedLayer>();
			if (lParentLayer == null)
			{
				return lParent;
			}
			else
			{
				lParent = lParentLayer;
			}
		}
		return lParent;
	}

	public int NumberOfOrderedLayerParents()
	{
		OrderedLayer lParent = this;
		int lCount = 0;
		while (lParent.transform.parent != null)
		{
			OrderedLayer lParentLayer = lParent.transform.parent.GetComponent<OrderedLayer>();
			if (lParentLayer == null)
			{
				return lCount;
			}
			else
			{
				lParent = lParentLayer;
			}
			++lCount;
		}
		return lCount;
	}

	public int SetIndexRecursive(int pLastIndex)
	{
		// Preorder numbering: called with 0, this layer gets 1, two leaf children get 2 and 3, and
		// 3 is returned for the next sibling.
		globalIndex = pLastIndex + 1;
		int lLastIndex = globalIndex;
		foreach (Transform lChild in transform)
		{
			OrderedLayer lLayer = lChild.GetComponent<OrderedLayer>();
			if (lLayer != null)
			{
				lLastIndex = lLayer.SetIndexRecursive(lLastIndex);
			}
		}
		UpdateCamera();
		return lLastIndex;
	}

	public void UpdateCamera()
	{
		if (camera != null)
		{
			// Depth grows by 100 per index, so globalIndex 2 gives 210 and layers later in the
			// walk get higher depths.
			camera.depth = (BaseDepth + 100.0f * globalIndex);
		}
	}

	public int DeepCount()
	{
		return GetComponentsInChildren<OrderedLayer>().Length;
	}

	private List<OrderedLayer> GetMembersOfGroup()
	{
		Transform lParent = transform.parent;
		List<OrderedLayer> lChildren = new List<OrderedLayer>();
		if (lParent != null)
		{
			for (int i = 0; i < lParent.childCount; i++)
			{
				OrderedLayer lChild = lParent.GetChild(i).GetComponent<OrderedLayer>();
				if (lChild != null)
				{
					lChildren.Add(lChild);
				}
			}
		}
		return lChildren;
	}

	public void MoveUp()
	{
		List<OrderedLayer> lChildren = GetMembersOfGroup();
		int lOldIndex = lChildren.IndexOf(this);
		if (lOldIndex > 0)
		{
			lChildren.Remove(this);
			lChildren.Insert(lOldIndex - 1, this);
			UpdateNames(lChildren);
		}
		FindTop().SetIndexRecursive(0);
	}

	public void MoveDown()
	{
		List<OrderedLayer> lChildren = GetMembersOfGroup();
		int lOldIndex = lChildren.IndexOf(this);
		if (lOldIndex < lChildren.Count - 1)
		{
			lChildren.Remove(this);
			lChildren.Insert(lOldIndex + 1, this);
			UpdateNames(lChildren);
		}
		FindTop().SetIndexRecursive(0);
	}

	public void RefreshNames()
	{
		List<OrderedLayer> lChildren = GetMembersOfGroup();
		UpdateNames(lChildren);
		FindTop().SetIndexRecursive(0);
	}

	private string RemovePrefix(string pName)
	{
		int lIndex = 0;
		for (; lIndex < pName.Length && IsPrefix(pName[lIndex]); ++lIndex)
		{ }

		return pName.Substring(lIndex);
	}

	private void UpdateNames(List<OrderedLayer> pChildren)
	{
		for (int i = 0; i < pChildren.Count; ++i)
		{
			UpdateIndex(transform.parent, pChildren[i], pChildren.Count, i);
		}
	}

	private void UpdateIndex(Transform pParent, OrderedLayer pLayer, int pChildCount, int pIndex)
	{
		// Digits for the prefix: 12 members give ceil(log10 12) = 2, so index 3 becomes "03".
		int lPadWidth = Mathf.CeilToInt(Mathf.Log(pChildCount, 10.0f));
		if (pLayer != null)
		{
			string lNumber = pIndex.ToString();
			while (lNumber.Length < lPadWidth)
			{
				lNumber = "0" + lNumber;
			}

			Transform lLayerTransform = pLayer.transform;
			UpdateName(lNumber, lLayerTransform);
			// Detaching and re-attaching moves the transform to the end of the parent's children;
			// doing this in list order leaves the siblings in that order.
			lLayerTransform.parent = null;
			lLayerTransform.parent = pParent;
		}
	}

	private void UpdateName(string pNumber, Transform tr)
	{
		View lView = tr.GetComponent<View>();
		string lOriginalName = tr.name;
		if (lView != null && lView.GetType().Name != typeof(View).Name)
		{
			lOriginalName = lView.GetType().Name;
		}
		tr.name = pNumber + "_" + RemovePrefix(lOriginalName);
	}

	private bool IsPrefix(char pChar)
	{
		return pChar == '1'
			|| pChar == '2'
			|| pChar == '3'
			|| pChar == '4'
			|| pChar == '5'
			|| pChar == '6'
			|| pChar == '7'
			|| pChar == '8'
			|| pChar == '9'
			|| pChar == '0'
			|| pChar == '_';
	}
}
