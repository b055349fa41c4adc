/*
 * Draws one loot crate in UI. Setup binds a LootCrateInstance and, unless styling is off, applies
 * that type's lock sprite and three colors. Animations use DOTween on the transform: a looping
 * pulse while waiting, and a kill-then-reset before triggering the Animator's Open flag. This way
 * the open animation starts from identity rotation and unit scale.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ZENRIVAN.Games.CrateSystem
{
	public class LootCrateInstanceRepresentation : MonoBehaviour, ILootCrateInstanceRepresentation
	{
		[SerializeField] private Image background;
		[SerializeField] private GameObject crateLevelHolder;
		[SerializeField] private Text crateLevelText;
		[SerializeField] private Image deckelBackground;
		[SerializeField] private Image deckelDetailBackground;
		[SerializeField] private Image detailBackground;
		[SerializeField] private Image lockForegroundImage;
		[SerializeField] private Image lockImage;
		[SerializeField] private LockSpecification[] lockSpecs;
		[SerializeField] private Image strapBackground;

		[SerializeField] private bool useStyle = true;

		public LootCrateInstance InstanceToRepresent { get; private set; }

		public void Setup(LootCrateInstance instance)
		{
			InstanceToRepresent = instance;

            // With styling off, the instance is still stored but the images keep their scene
            // values.
            if (!useStyle)
                return;

			adjustStyle(instance.CrateType.StyleDefinition);
		}

		private void adjustStyle(LootCrateStyleDefinition style)
		{
			activateLockType(style.LockLevel);
			applyBackgroundColor(style.BackgroundColor.Color);
			applyDetailColor(style.DetailColor.Color);
			applyLockColor(style.LockColor.Color);
		}

		private void activateLockType(int lockType)
		{
			// LockSpecification is a struct, so a missing level yields default values with null
			// sprites rather than null.
			var activeLock =
				lockSpecs.FirstOrDefault(l => l.Level == lockType);
			lockImage.sprite = activeLock.Background;
			lockForegroundImage.sprite = activeLock.Foreground;
		}

		private void applyBackgroundColor(Color backgroundColor)
		{
			// The lid and body share one color, and the lid detail, strap and detail share
			// another.
			background.color = deckelBackground.color = backgroundColor;
		}

		private void applyDetailColor(Color detailColor)
		{
			deckelDetailBackground.color = strapBackground.color = detailBackground.color = detailColor;
		}

		private void applyLockColor(Color lockColor)
		{
			lockImage.color = lockColor;
		}

		public void PlayOpenAnimation()
		{
			// Stops the waiting pulse so DOTween no longer writes scale while the Animator plays.
			// The reset ensures the animation does not start from a mid-pulse scale.
			transform.DOKill();
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			GetComponent<Animator>().SetBool("Open", true);
		}

		public void PlayWaitingForOpenAnimation()
		{
			// Pulses forever between scale 1 and 0.9, taking 1.5 s each way. The random 0.1–1.2 s
			// delay puts crates started together out of step.
			transform.DOScale(Vector3.one *0.9f,1.5f).SetEase(Ease.InOutElastic).SetLoops(-1,LoopType.Yoyo).SetDelay(UnityEngine.Random.Range(0.1f, 1.2f));
		}

		public void StopAnimations()
		{
			// Only stops tweens; the current scale is left as is.
			transform.DOKill();
		}

		[Serializable]
		public struct LockSpecification
		{
			public int Level;
			public Sprite Background;
			public Sprite Foreground;
		}
	}
}
