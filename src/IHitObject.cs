/*
 * Something the hero or a bullet can hit, exposing its transform and activity.
 */
using UnityEngine;

public interface IHitObject
{
	Transform PublicTransform { get; }
	bool IsActive { get; }
	bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit);
	void OnBulletHit(Vector3 otherPos);
}
