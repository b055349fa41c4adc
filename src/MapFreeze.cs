using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MapFreeze : MonoBehaviour
{
	private readonly List<IBuffAccounting> modifiedBuffs = new List<IBuffAccounting>();

	[SerializeField]
	private float freezeDuration;

	[SerializeField]
	private GameObject freezeEffect;

	private SpriteRenderer sprite;

	private Tween tween;

	public float FreezeDuration
	{
		get
		{
			return freezeDuration;
		}
		set
		{
			freezeDuration = value;
		}
	}

	private void Start()
	{
		sprite = GetComponent<SpriteRenderer>();
		DOVirtual.DelayedCall(freezeDuration, StopGas);
		tween = base.transform.DOScale(1000f, 8f);
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		StupidEnemy component = collision.GetComponent<StupidEnemy>();
		if (!(component == null))
		{
			EntityBuffs component2 = component.GetComponent<EntityBuffs>();
			component2.BuffAccounting.AddBuff(this, 1, 0f);
			GameObject obj = Object.Instantiate(freezeEffect, component.transform);
			AudioSource component3 = obj.GetComponent<AudioSource>();
			if (component3 != null && Random.value < 0.8)
			{
				Object.Destroy(component3);
			}
			Object.Destroy(obj, freezeDuration - tween.Elapsed());
			modifiedBuffs.Add(component2.BuffAccounting);
		}
	}

	public void StopGas()
	{
		sprite.DOFade(0f, 1f).OnComplete(delegate
		{
			foreach (IBuffAccounting modifiedBuff in modifiedBuffs)
			{
				modifiedBuff.RemoveBuff(this, 1);
			}
			Object.Destroy(base.gameObject);
		});
	}
}
