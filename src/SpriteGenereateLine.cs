/*
 * Scatters prefab copies along the XY path of this object's LineRenderer, one every `density`
 * units of length, and parents them to this object. Generate first removes all existing children,
 * then measures the whole path. It then walks each segment, carrying the leftover distance across
 * segment joints. Each copy gets a random offset, a random Z rotation, a scale from the line's
 * width curve and a colour from its gradient, both sampled at the copy's fraction of the total
 * length. Sprite sorting orders are drawn at random from the layer range and then doubled, and
 * child sprites keep their offsets from the parent's order.
 */
using UnityEngine;

public class SpriteGenereateLine : MonoBehaviour
{

	public float density = 1;
	public Vector2 randomOffset = Vector2.zero;

	public GameObject[] spritesObjs;

	public float randomRot = 0;

	public int layerRangeStart = 1;
	public int layerRangeEnd = 10;

	public void Generate()
	{
		Clear();

		LineRenderer lr = this.GetComponent<LineRenderer>();
		int count = spritesObjs.Length;
		if(count > 0 && density > 0)
		{
			AnimationCurve curve = lr.widthCurve;
			// Starting the carry at `density` makes segCpy zero on the first segment, so the first
			// copy lands exactly on the first point.
			float acc = density;

			// Z is dropped from every segment, so only XY distance counts toward spacing.
			int numLineSegments = lr.positionCount - 1;
			float totalLength = 0;
			for(int i = 0; i < numLineSegments; i++)
			{
				Vector3 posStart = lr.GetPosition(i);
				Vector3 posEnd = lr.GetPosition(i + 1);
				Vector3 direction = posEnd - posStart;
				direction.z = 0;
				totalLength += direction.magnitude;
			}

			float curTime = 0;

			Quaternion rot = Quaternion.identity;

			int preOrder = -1;
			for(int i = 0; i < numLineSegments; i++)
			{
				Vector3 posStart = lr.GetPosition(i);
				Vector3 posEnd = lr.GetPosition(i + 1);
				Vector3 direction = posEnd - posStart;
				direction.z = 0;
				float length = direction.magnitude;
				// seglen is the carried remainder plus this segment's length. For example, with
				// density 1, a carry of 0.4 and a segment of 2.1, seglen is 2.5: copies go 0.6 and
				// 1.6 into the segment, and 0.5 carries on to the next one.
				float seglen = acc + length;
				direction.Normalize();
				float segCpy = density - acc;
				while(seglen >= density)
				{
					Vector2 randomOffset2d = UnityEngine.Random.insideUnitCircle * randomOffset;
					Vector3 pos = lr.GetPosition(i) + direction * segCpy;
					pos.x += randomOffset2d.x;
					pos.y += randomOffset2d.y;

					rot = Quaternion.Euler(0, 0, 
						UnityEngine.Random.Range(-randomRot, randomRot));
					GameObject prefab = spritesObjs[UnityEngine.Random.Range(0, count)];
					GameObject ins;
					// For a local-space line, both the point and the rotation are brought into
					// world space through the line's transform.
					ins = Instantiate(prefab, 
						lr.useWorldSpace ? pos : lr.transform.TransformPoint(pos), 
						(lr.useWorldSpace ? prefab.transform.rotation : lr.transform.rotation * prefab.transform.rotation) * rot, transform);

					// The fraction is taken before curTime advances, so the first copy samples the
					// curve and the gradient at 0.
					float curTimef = curTime / totalLength;
					curTime += density;
					float sc = curve.Evaluate(curTimef) * lr.startWidth;
					ins.transform.localScale *= sc;

					seglen -= density;
					segCpy += density;

					SpriteRenderer sprite = ins.GetComponent<SpriteRenderer>();
					if(null != sprite)
					{
						sprite.color = lr.colorGradient.Evaluate(curTimef);
						int orgOrder = sprite.sortingOrder;
						// Integer Random.Range excludes its upper bound, so orders fall in
						// layerRangeStart to layerRangeEnd minus 1.
						sprite.sortingOrder = UnityEngine.Random.Range(layerRangeStart, layerRangeEnd);
						// A repeat of the previous copy's order is bumped by one, wrapping back to
						// layerRangeStart at the end of the range.
						if(sprite.sortingOrder == preOrder)
						{
							sprite.sortingOrder = sprite.sortingOrder + 1;
							if(sprite.sortingOrder >= layerRangeEnd) sprite.sortingOrder = layerRangeStart;
						}
						preOrder = sprite.sortingOrder;
						// After doubling, neighbouring copies' orders differ by at least two.
						sprite.sortingOrder *= 2;
						int childCount = ins.transform.childCount;
						for(int i2 = 0; i2 < childCount; i2++)
						{
							SpriteRenderer childSprite = ins.transform.GetChild(i2).GetComponent<SpriteRenderer>();
							if(childSprite)
							{
								// Each child sprite keeps the same order offset from its root that
								// it had in the prefab.
								childSprite.sortingOrder = sprite.sortingOrder + childSprite.sortingOrder - orgOrder;
							}
						}
					}
				}
				acc = seglen;
			}
		}
	}

	public void Clear()
	{
		// Every child is removed, not only generated copies; detaching each one first makes
		// GetChild(0) return the next remaining child.
		while(this.transform.childCount > 0)
		{
			GameObject child = this.transform.GetChild(0).gameObject;
			child.transform.SetParent(null);
			DestroyImmediate(child);
		}
	}
}
