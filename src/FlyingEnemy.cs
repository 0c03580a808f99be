using UnityEngine;

/// <summary>
/// Flying enemy: still until enabled, then flies level towards the hero, turning at blocks. A
/// stomp, a walnut or an obstacle kills it; once dead and out of view it hides.
/// </summary>
public class FlyingEnemy : AirEnemy , IEnableObject {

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
		if (!_dead && enabled) {
			if (c.CompareTag(GameSceneManager.Instance.ObstacleTag)) {
				Die(false , c.transform.position);
			} else if (c.CompareTag(GameSceneManager.Instance.BlockTag)) {
				setDir(!_right);
			}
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
