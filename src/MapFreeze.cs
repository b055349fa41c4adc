/*
 * Growing freeze cloud that sets the speed factor of each enemy entering its trigger to zero and
 * attaches a freeze effect to that enemy. Start schedules StopGas after freezeDuration and scales
 * the object up to 1000 over 8 seconds. The buff accounting of every frozen enemy is stored, so
 * that StopGas can remove the speed buff from all of them after a one-second fade and then destroy
 * the object.
 */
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
		StupidEnemy enemy = collision.GetComponent<StupidEnemy>();
		if (!(enemy == null))
		{
			EntityBuffs entityBuffs = enemy.GetComponent<EntityBuffs>();
			entityBuffs.BuffAccounting.AddBuff(this, BuffType.SpeedFactor, 0f);
			GameObject freezeEffectInstance = Object.Instantiate(freezeEffect, enemy.transform);
			AudioSource audioSource = freezeEffectInstance.GetComponent<AudioSource>();
			// About four in five effect instances lose their audio source, so only some of the
			// frozen enemies play the sound.
			if (audioSource != null && Random.value < 0.8)
			{
				Object.Destroy(audioSource);
			}
			// Effect lifetime is the freeze duration minus the scale tween's elapsed time, so
			// effects on enemies that enter late still end around when StopGas runs. With a
			// duration of 5 and 2 seconds elapsed, the effect lasts 3.
			Object.Destroy(freezeEffectInstance, freezeDuration - tween.Elapsed());
			modifiedBuffs.Add(entityBuffs.BuffAccounting);
		}
	}

	public void StopGas()
	{
		sprite.DOFade(0f, 1f).OnComplete(delegate
		{
			foreach (IBuffAccounting modifiedBuff in modifiedBuffs)
			{
				modifiedBuff.RemoveBuff(this, BuffType.SpeedFactor);
			}
			Object.Destroy(base.gameObject);
		});
	}
}
