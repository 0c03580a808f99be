using UnityEngine;

/// <summary>
/// Walking enemy: still until enabled, then walks towards the hero, turning at blocks and edges.
/// A stomp, a walnut or an obstacle kills it; once dead and out of view it hides.
/// </summary>
public class WalkingEnemy : MovingGroundEnemy , IEnableObject {

	void IEnableObject.SetEnable (bool isEnable)
	{
		// A dead enemy keeps falling out of view whatever the hero does.
		if (!_dead) {
			setActiveAll(isEnable);
			if (isEnable) {
				setDir(_mainCharacterTransform.position.x > _transform.position.x);
			}
		}
	}

	protected override void OnTriggerEnter(Collider c)
	{
		if (!_dead && enabled && c.CompareTag(GameSceneManager.Instance.ObstacleTag)) {
			Die(false , c.transform.position);
		}
	}

	protected override void OnTriggerExit(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag) && _dead) {
			_gameObject.SetActiveRecursively(false);
		}
	}

	public override bool OnUpHit (Vector3 characterPos)
	{
		Die(true , characterPos);
		return false;
	}
}
