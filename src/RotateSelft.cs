/*
 * Spins the object endlessly about Z, a quarter turn per second.
 */
using UnityEngine;
using DG.Tweening;

public class RotateSelft : MonoBehaviour
{
	void Start()
	{
		transform.DORotate(new Vector3(0, 0, 90), 1.0f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Incremental);
	}
}
