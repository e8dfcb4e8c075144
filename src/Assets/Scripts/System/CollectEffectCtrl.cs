/*
 * Pools collect effects. Collect takes an effect from the queue or makes a new one, then activates
 * it at a position with a people or tea sprite. Each effect's Recycle returns it to the queue
 * deactivated.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectEffectCtrl : MonoBehaviour {
	public Sprite teaSprite;
	public Sprite peopleSprite;
	public GameObject effectPrefab;

	public Queue<CollectEffect> effectQ = new Queue<CollectEffect>();

	public void Collect(bool isPeople,Vector3 pos)
	{
		CollectEffect effect = GetEffect();

		effect.gameObject.SetActive_Check(true);
		effect.transform.position = pos;
		effect.spriteRenderer.sprite = isPeople ? peopleSprite : teaSprite;
	}

	public CollectEffect GetEffect()
	{
		CollectEffect effect;
		if (effectQ.Count > 0)
		{
			effect = effectQ.Dequeue();
		}
		else
		{
			// New instances are parented here and get CollectSelf wired once; reused ones already
			// have it.
			effect = GameObject.Instantiate(effectPrefab, transform).GetComponent<CollectEffect>();
			effect.collectSelf = CollectSelf;
		}
			
		return effect;
	}
	private void CollectSelf(CollectEffect effect)
	{
		effect.gameObject.SetActive(false);
		effectQ.Enqueue(effect);
	}
}
