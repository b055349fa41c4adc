/*
 * Shows a loot crate in a popup, waits for a click, plays its open animation, then grants its
 * reward. ShowForCrate reparents the crate's representation under targetTransform. It fades the
 * canvas group in, bounce-scales the crate in, and then arms the button once. The click runs
 * startOpenCrate. That opens the crate instance, removes it from the crate manager and passes the
 * reward bundle to RewardRedeemerController. When redemption reports back, Close fades the window
 * out and the caller's onComplete runs. Visibility is controlled by localScale rather than by
 * deactivating the object.
 */
using System;
using DG.Tweening;
using ZENRIVAN.Games.CrateSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CrateOpenWindow : BitStrap.Singleton<CrateOpenWindow>
{
        /// <summary>
        /// Armed only after the intro tweens finish, and cleared on every ShowForCrate call.
        /// </summary>
        [SerializeField] private Button button;
        /// <summary>
        /// The crate currently shown; startOpenCrate reads its instance after the open animation.
        /// </summary>
        private LootCrateInstanceRepresentation crateInstanceRepresentation;
        
        /// <summary>
        /// Parent for the shown crate; clear destroys every child already under it.
        /// </summary>
        [SerializeField] private Transform targetTransform;
        private CanvasGroup myCanvasGroup;
        
        [SerializeField] private LootCrateManager crateManager;

        private void Start()
        {
                myCanvasGroup = GetComponent<CanvasGroup>();
                hide();
        }

        private void hide()
        {
                transform.localScale = Vector3.zero;
        }

        private void show()
        {
                transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Requires Start to have run, because myCanvasGroup is read here.
        /// </summary>
        public void ShowForCrate(LootCrateInstanceRepresentation crate, Action onComplete)
        {
                // Drops any listener still armed from an earlier crate, so a click during the new
                // intro does nothing.
                button.onClick.RemoveAllListeners();
                show();
                crateInstanceRepresentation = crate;
                // Runs before the new crate is reparented, so only earlier crates are destroyed.
                clear();
                
                Animator crateAnimator = crateInstanceRepresentation.GetComponent<Animator>();
                // Rebind resets the animator to its default pose, so a crate shown again does not
                // start mid-animation.
                crateAnimator.Rebind();
                
                
                crateInstanceRepresentation.StopAnimations();
                Transform crateInstanceTransform = crateInstanceRepresentation.transform;
        
                // Kept inactive while it is reparented and placed at local zero, so it is never
                // drawn at its old spot.
                crateInstanceTransform.gameObject.SetActive(false);
                crateInstanceTransform.SetParent(targetTransform);
                crateInstanceTransform.localScale = Vector3.one;
                crateInstanceTransform.localPosition = Vector3.zero;
                crateInstanceTransform.localEulerAngles = Vector3.zero;
                          
                myCanvasGroup.alpha = 0f;
                // Starts at scale zero so the bounce tween below grows it in after the fade.
                crateInstanceTransform.localScale = Vector3.zero;
                crateInstanceTransform.gameObject.SetActive(true);
                
                // The sequence is a 1 s fade-in, then a 1 s bounce to full scale, and only then
                // the button listener.
                myCanvasGroup.DOFade(1f, 1f).SetEase(Ease.InOutExpo).OnComplete(() =>
                {
                        crateInstanceTransform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce).OnComplete(() =>
                        {
                                // Declared before it is assigned so the lambda can remove itself;
                                // a second click cannot start the opening again.
                                UnityAction buttonListener = null;
                                buttonListener = () =>
                                {
                                        startOpenCrate(crateAnimator, onComplete);
                                        button.onClick.RemoveListener(buttonListener);
                                };
                                
                                button.onClick.AddListener(buttonListener);
                        });
                });
        }

        public void Close()
        {
                // Alpha is left at zero after hiding; ShowForCrate resets it before the next
                // fade-in.
                myCanvasGroup.DOFade(0f, 0.5f).SetEase(Ease.InOutExpo).OnComplete(hide);
        }

        private void startOpenCrate(Animator animator, Action onComplete)
        {
                crateInstanceRepresentation.PlayOpenAnimation();
                DOVirtual.DelayedCall(0.5f, () =>
                {
                        // The state length is read 0.5 s after the open animation starts, so it is
                        // the length of whatever state layer 0 is in then. The reward is granted
                        // one second after that state ends.
                        DOVirtual.DelayedCall(animator.GetCurrentAnimatorStateInfo(0).length + 1, () =>
                        {

                                LootCrateInstance instance = crateInstanceRepresentation.InstanceToRepresent;
                                RewardBundle reward = instance.Open();
                                // The crate is opened and removed before redemption starts, so it
                                // is consumed even if redemption never calls back.
                                crateManager.RemoveCrate(instance);
                                RewardRedeemerController redeemerController = RewardRedeemerController.Instance;

                                GameAnalyticsHelper.ItemType = "crate_reward";
                                redeemerController.RedeemBundle(reward, (b) => {
                                        Close();
                                        onComplete?.Invoke();
                                });                                        
                        });
                });

        }

        private void clear()
        {
                foreach (Transform child in targetTransform)
                {
                        Destroy(child.gameObject);
                }
        }
}
