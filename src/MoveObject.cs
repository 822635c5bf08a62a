using UnityEngine;

/// <summary>
/// Carries the object along direction by speed every physics step, so speed is units per
/// FixedUpdate. Stands still while the game is paused.
/// </summary>
public class MoveObject : MonoBehaviour
{
	public float speed;
	public Vector3 direction;

	void FixedUpdate()
	{
		if(GameManager.I.isPause)
		{
			return;
		}

		transform.position += direction * speed;
	}
}
