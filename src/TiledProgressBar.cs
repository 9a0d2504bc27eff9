/*
 * Shows a fill value from 0 to 1 on a tiled sprite. On low-end devices it scales the transform's x
 * and keeps the sign of the original scale. On other devices it resizes the sprite along one axis,
 * between MinDimension and MaxDimension.
 */
using UnityEngine;

[RequireComponent(typeof (tk2dTiledSprite))]
public class TiledProgressBar : MonoBehaviour
{
	public float MaxDimension = 100;
	public float MinDimension;
    int direction;

	tk2dTiledSprite _sprite;

	tk2dTiledSprite sprite
	{
		get
		{
			if (_sprite == null)
			{
				_sprite = GetComponent<tk2dTiledSprite>();
			    if (_sprite != null)
			    {
			        // The sign is read only on first access, so a later flip of the scale is not
			        // picked up.
			        sign = Mathf.Sign(sprite.transform.localScale.x);
			    }
			}
			return _sprite;
		}
	}

    float sign;

	float _visualPercent;
	float visualPercent
	{
		get { return _visualPercent; }
		set
        {
            _visualPercent = value;

            if (TkdPerformanceSettings.GetIsLowEndDevice())
            {
                Vector3 scale = sprite.transform.localScale;
                scale.x = sign * _visualPercent;
                sprite.transform.localScale = scale;
            }
            else
            {
                Vector2 dim = sprite.dimensions;
                // Linear mapping: with Min 10 and Max 100, 0.5 gives 55; direction is never
                // assigned, so it stays 0, the x axis.
                dim[direction] = MinDimension + (MaxDimension - MinDimension)*_visualPercent;
                sprite.dimensions = dim;
            }
		}
	}

	public void SetPercent(float percent)
	{
		visualPercent = percent;
	}
}
