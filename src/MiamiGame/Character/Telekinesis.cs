/*
 * Lets the player grab a physics object or a non-player character under the crosshair, pull it
 * toward a point in front of the hero, then drop or throw it. Each frame Update shows or hides the
 * button from a preview cast, toggles the hold when the button is pressed, steers the held body's
 * velocity and drains stamina. Grab and CheckTarget run the same ray or sphere cast and test the
 * hit against mass and impulse limits that UpdateStat takes from the telekinesis skill level. The
 * held object is kept in target, targetRigidbody and targetCollider until BreakTelekinesis clears
 * them and turns the animation, particles and button sprite back off.
 */
using Game;
using Game.Character;
using Game.Character.CharacterController;
using Game.Character.Extras;
using Game.Character.Stats;
using Game.Enemy;
using Game.GlobalComponent;
using Game.Vehicle;
using UnityEngine;
using UnityEngine.UI;


namespace MiamiGame.Character
{
    public class Telekinesis : MonoBehaviour
    {
        /// <summary>
        /// Chooses how Grab and CheckTarget find the object under the crosshair; any other value
        /// falls back to a ray cast.
        /// </summary>
        public enum GetTargetMethod
        {
            RayCast,
            SphereCast
        };




        private const string TelekinesisAxisName = "Telekinesis";


        public GameObject TelekinesisButton;
        public Sprite TelekinesisOn;
        public Sprite TelekinesisOff;

        public GetTargetMethod Method;
        /// <summary>
        /// Radius of the sphere cast; only used with SphereCast.
        /// </summary>
        [Range(0, 5)] public float SphereCastRadius = 1f;
        /// <summary>
        /// Distance the sphere cast's start is moved forward along the crosshair ray, so nothing
        /// closer to the camera than this can be hit.
        /// </summary>
        [Range(0, 10)] public float SphereCastOffset = 5f;
        public LayerMask ShootingLayerMask;


        public Transform GrabPoint;

        /// <summary>
        /// Stamina spent on every frame of a hold; Update-driven, so the drain per second grows
        /// with frame rate.
        /// </summary>
        public float staminaForTelekinesis = 0.5f;
        /// <summary>
        /// Overwritten by UpdateStat in Start: 10 plus 10 per skill level.
        /// </summary>
        public float maxDistance = 30f;
        /// <summary>
        /// Overwritten by UpdateStat in Start: 10 plus 7 per skill level.
        /// </summary>
        public float PushForce = 500f;


        /// <summary>
        /// Mass limits indexed by skill level; Start logs an error unless both arrays have at least
        /// 6 entries (levels 0 to 5).
        /// </summary>
        public int[] MassCanAttract;
        public int[] StayImpulseCanAttract;
        private int oldStat = -1;
        private int heroPowerMass;
        private int heroPowerImpulse;

        public float offsetMult = 3f;

        private GameObject target;
        private Rigidbody targetRigidbody;
        /// <summary>
        /// Last distance from the held object to its pull point; BreakTelekinesis reads it to
        /// decide whether to throw.
        /// </summary>
        private float distanceToTarget;

        [SerializeField] public ParticleSystem HeroParticle;
        [SerializeField] public ParticleSystem TargetParticle;
        [SerializeField, Range(0, 10)] public float TargetParticleSize;
        private float distance;
        private AnimationController animationController;
        private Player player;
        private Camera unityCamera;
        /// <summary>
        /// Gravity setting of the held body, recorded on grab and put back on release.
        /// </summary>
        private bool targetUseGravity;
        private float currentMultipler;
        private float kickTimer;
        private float lastMessageNotEnough;
        private float lastMessageNoTarget;
        private Image telekinesisImage;
        private Collider targetCollider;
        private bool isAbleToGrab;
        private bool isGrounded;
        private bool isEnoughStamina;
        private bool isEnoughClose;


        void Start()
        {
            animationController = transform.GetComponentInParent<AnimationController>();
            player = PlayerInteractionsManager.Instance.Player;
            unityCamera = CameraManager.Instance.UnityCamera;
            if (MassCanAttract.Length < 6 || StayImpulseCanAttract.Length < 6)
            {
                Debug.LogError("Set power of Hero's Telekinesis for each skill level");
            }

            UpdateStat();
            telekinesisImage = TelekinesisButton.GetComponent<Image>();
            // Detaching the target particle lets its world position be set directly to the held
            // object's centre without following the hero.
            TargetParticle.transform.parent = null;
        }


        /// <summary>
        /// The button check uses isEnoughStamina from the previous frame, since StaminaProcessing
        /// runs last; it starts false, so the button stays hidden on the first frame.
        /// </summary>
        protected virtual void Update()
        {
            EnableButton();
            CheckButtonClick();
            TelekinesisProcessing();
            StaminaProcessing();
        }


        /// <summary>
        /// Pulls toward GrabPoint plus the crosshair direction times offsetMult, with the vertical
        /// part cut to a third. Speed is five times the distance, capped at 20: 2 units away gives
        /// 10, 6 units away gives 30, clamped to 20. Within 0.1 units the body is held still. Low
        /// stamina, entering a car, sprinting or an inactive player ends the hold.
        /// </summary>
        private void TelekinesisProcessing()
        {
            if (!target)
            {
                return;
            }

            if (isEnoughStamina && !player.MoveToCar && player.isActiveAndEnabled && !player.IsSprinting)
            {
                Vector3 cameraDirectionOffset = unityCamera
                    .ScreenPointToRay(TargetManager.Instance.CurrCrosshairPosition)
                    .direction * offsetMult;
                cameraDirectionOffset.y /= 3f;
                distanceToTarget =
                    Vector3.Distance(target.transform.position,
                        GrabPoint.transform.position + cameraDirectionOffset);
                if (distanceToTarget > 0.1f)
                {
                    float pullSpeed = distanceToTarget * 5f;
                    if (pullSpeed > 20f)
                    {
                        pullSpeed = 20f;
                    }

                    targetRigidbody.velocity =
                        (GrabPoint.transform.position + cameraDirectionOffset - target.transform.position).normalized *
                        pullSpeed;
                }
                else
                {
                    targetRigidbody.velocity = Vector3.zero;
                }
                
                TargetParticle.transform.position = targetCollider.bounds.center;
            }
            else
            {
                BreakTelekinesis();
            }
        }


        /// <summary>
        /// Unlike starting a hold, this does not check sprinting, so the button can show while a
        /// press would do nothing.
        /// </summary>
        private void EnableButton()
        {
            if (isEnoughStamina && !player.MoveToCar && player.isActiveAndEnabled && CheckTarget())
            {
                TelekinesisButton.SetActive(true);
            }
            else
            {
                TelekinesisButton.SetActive(false);
            }
        }

        /// <summary>
        /// One press toggles: it releases a held object, or otherwise tries to grab one when the
        /// same conditions that keep a hold alive are met.
        /// </summary>
        private void CheckButtonClick()
        {
            bool button = Controls.GetButtonDown(TelekinesisAxisName);
            if (!button)
            {
                return;
            }

            if (target)
            {
                BreakTelekinesis();
            }
            else if (isEnoughStamina && !player.MoveToCar && player.isActiveAndEnabled && !player.IsSprinting)
            {
                StartTelekinesis();
            }
        }


        /// <summary>
        /// Velocity is zeroed first, then an object still within offsetMult times 2 of its pull
        /// point (6 units by default) is thrown by Push; one that lagged further behind just drops.
        /// Push must run before target is cleared because it returns early without one.
        /// </summary>
        private void BreakTelekinesis()
        {
            if (!target)
            {
                return;
            }

            targetRigidbody.velocity = Vector3.zero;
            if (distanceToTarget < offsetMult * 2f)
            {
                Push();
            }

            target = null;
            if (targetRigidbody)
            {
                targetRigidbody.useGravity = targetUseGravity;
                targetRigidbody = null;
            }


            AnimationSpriteVFXSetActive(false);
        }


        private void StartTelekinesis()
        {
            if (!Grab())
            {
                return;
            }

            AnimationSpriteVFXSetActive(true);
        }


        private void AnimationSpriteVFXSetActive(bool active)
        {
            animationController.MainAnimator.SetBool("IsTelekinesis", active);
            HeroParticle.gameObject.SetActive(active);
            TargetParticle.gameObject.SetActive(active);
            // The button shows TelekinesisOff while a hold is active and TelekinesisOn otherwise.
            telekinesisImage.sprite = active ? TelekinesisOff : TelekinesisOn;
        }

        /// <summary>
        /// With VelocityChange the added velocity ignores mass, so every loose object gets the same
        /// speed. Bodies with a CharacterJoint, such as ragdoll parts, get the velocity scaled by
        /// twice their mass: with PushForce 45 and mass 3, 45 times 6 gives 270. The force acts at
        /// a point one unit above the hero, which also adds spin.
        /// </summary>
        private void Push()
        {
            if (!target)
            {
                return;
            }

            bool hasCharacterJoint = target.GetComponent<CharacterJoint>();
            Vector3 pushForce = unityCamera.ScreenPointToRay(TargetManager.Instance.CurrCrosshairPosition).direction *
                                PushForce;
            float multPerMass = hasCharacterJoint ? targetRigidbody.mass * 2f : 1f;
            targetRigidbody.AddForceAtPosition(pushForce * multPerMass, transform.position + Vector3.up,
                ForceMode.VelocityChange);
        }


        /// <summary>
        /// Returns true only when a hold began, after GrabDynamic or GrabCharacter filled target
        /// and targetRigidbody. A miss reports no target; a hit on any layer other than the three
        /// handled ones fails silently.
        /// </summary>
        private bool Grab()
        {
            RaycastHit targetHit;
            Ray ray = unityCamera.ScreenPointToRay(TargetManager.Instance.CurrCrosshairPosition);


            switch (Method)
            {
                case GetTargetMethod.RayCast:
                    if (!Physics.Raycast(ray, out targetHit, maxDistance, ShootingLayerMask))
                    {
                        NoTarget();
                        return false;
                    }

                    break;


                case GetTargetMethod.SphereCast:
                    Vector3 cameraDirectionOffset = ray.direction.normalized * SphereCastOffset;
                    ray = new Ray(ray.origin + cameraDirectionOffset, ray.direction);
                    if (!Physics.SphereCast(ray, SphereCastRadius, out targetHit, maxDistance, ShootingLayerMask))
                    {
                        NoTarget();
                        return false;
                    }

                    break;


                default:
                    if (!Physics.Raycast(ray, out targetHit, maxDistance, ShootingLayerMask))
                    {
                        NoTarget();
                        return false;
                    }

                    break;
            }

            switch (targetHit.collider.gameObject.layer)
            {
                case (int) CastLayer.PseudoDynamic:
                    return GrabDynamic(targetHit);

                case (int) CastLayer.Dynamic:
                    return GrabDynamic(targetHit);

                case (int) CastLayer.HumanoidHitbox:
                    return GrabCharacter(targetHit);

                default:
                    return false;
            }
        }

        /// <summary>
        /// With the default 0.5, stamina above 25 allows starting a hold; between 0.5 and 25 a hold
        /// already running may continue but no new one can start; at 0.5 or below any hold is
        /// released.
        /// </summary>
        private void StaminaProcessing()
        {
            float curStamina = player.stats.stamina.Current;

            if (curStamina > staminaForTelekinesis * 50f)
            {
                isEnoughStamina = true;
            }
            else if (curStamina > staminaForTelekinesis)
            {
                // The implicit Unity object conversion makes this true only while something is
                // held.
                isEnoughStamina = target;
            }
            else
            {
                isEnoughStamina = false;
                BreakTelekinesis();
            }

            if (target)
            {
                player.stats.stamina.SetAmount(-staminaForTelekinesis);
            }
        }


        /// <summary>
        /// Pseudo-dynamic objects must pass both the mass and stay-impulse limits and are turned
        /// into dynamic bodies before their Rigidbody is read. Other hits use the nearest Rigidbody
        /// up the hierarchy and check mass only. A motorcycle's dummy driver is dropped as a
        /// ragdoll; on other bodies a ragdoll with a wakeUper is sent back into ragdoll.
        /// </summary>
        private bool GrabDynamic(RaycastHit targetHit)

        {
            PseudoDynamicObject pseudoDynamicObject =
                targetHit.collider.gameObject.GetComponent<PseudoDynamicObject>();
            if (pseudoDynamicObject)
            {
                if (pseudoDynamicObject.BodyMass > heroPowerMass ||
                    pseudoDynamicObject.StayImpulse > heroPowerImpulse)
                {
                    NotEnough();
                    return false;
                }

                pseudoDynamicObject.ReplaceOnDynamic(new Vector3(), new Vector3());
                targetRigidbody = targetHit.collider.gameObject.GetComponent<Rigidbody>();
                target = targetHit.collider.gameObject;
            }
            else
            {
                targetRigidbody = targetHit.collider.gameObject.GetComponentInParent<Rigidbody>();
                if (!targetRigidbody)
                {
                    return false;
                }

                if (targetRigidbody.mass > heroPowerMass)
                {
                    NotEnough();
                    return false;
                }

                target = targetRigidbody.gameObject;

                DrivableMotorcycle motorcycle = target.GetComponentInChildren<DrivableMotorcycle>();
                if (motorcycle && motorcycle.CurrentDriver && motorcycle.DummyDriver)
                {
                    motorcycle.DummyDriver.DropRagdoll(player, Vector3.zero, true, false, 0);
                }

                if (!motorcycle)
                {
                    RagdollDamageReciever reciever =
                        targetHit.collider.gameObject.GetComponentInParent<RagdollDamageReciever>();
                    if (reciever && reciever.RdStatus.wakeUper)
                    {
                        reciever.RdStatus.wakeUper.RagdollAgain();
                    }
                }
            }

            targetUseGravity = targetRigidbody.useGravity;
            // Particle size follows the hit collider: extents of magnitude 2 with
            // TargetParticleSize 3 give size 6.
            TargetParticle.startSize = targetHit.collider.bounds.extents.magnitude * TargetParticleSize;
            targetCollider = targetHit.collider;
            return true;
        }


        /// <summary>
        /// The player's own hitbox is never grabbed. A hit with no HumanoidStatusNPC above it only
        /// drops any dummy driver found and raises the alarm, without a hold. An NPC is hit,
        /// swapped for its ragdoll, and the first Rigidbody among the ragdoll's children becomes
        /// the target.
        /// </summary>
        private bool GrabCharacter(RaycastHit targetHit)
        {
            if (targetHit.collider.gameObject.GetComponentInParent<Player>())
            {
                return false;
            }

            HumanoidStatusNPC humanoid = targetHit.collider.gameObject.GetComponentInParent<HumanoidStatusNPC>();
            if (!humanoid)
            {
                DummyDriver dummyDriver = targetHit.collider.gameObject.GetComponentInParent<DummyDriver>();
                if (dummyDriver)
                {
                    dummyDriver.DropRagdoll(player, Vector3.zero, true, false, 0);
                }
                EntityManager.Instance.OverallAlarm(player, humanoid, transform.position);
                return false;
            }

            humanoid.OnHitEvent.Invoke(player);
            humanoid.ReplaceOnRagdoll(true, out GameObject ragdoll);
            targetRigidbody = ragdoll.GetComponentInChildren<Rigidbody>();
            target = targetRigidbody.gameObject;
            targetCollider = target.GetComponent<Collider>();
            targetUseGravity = targetRigidbody.useGravity;
            EntityManager.Instance.OverallAlarm(player, humanoid, transform.position);
            return true;
        }

        /// <summary>
        /// Maps the skill level to reach, throw force and the two limits; level 2 gives maxDistance
        /// 30 and PushForce 24. The level indexes MassCanAttract and StayImpulseCanAttract
        /// directly.
        /// </summary>
        public void UpdateStat()
        {
            int currentStat = StatsManager.GetStat(StatsList.Telekinesis);
            maxDistance = 10 + 10 * currentStat;
            PushForce = 10 + 7 * currentStat;
            heroPowerMass = MassCanAttract[currentStat];
            heroPowerImpulse = StayImpulseCanAttract[currentStat];
        }


        /// <summary>
        /// Messages are throttled to one per 3 seconds. lastMessageNotEnough starts at 0, so none
        /// appears in the first 3 seconds of play.
        /// </summary>
        private void NotEnough()
        {
            if (Time.time - lastMessageNotEnough > 3f)
            {
                InGameLogManager.Instance.RegisterNewMessage(MessageType.NotEnough, "power");
                lastMessageNotEnough = Time.time;
            }
        }


        private void NoTarget()
        {
            if (Time.time - lastMessageNoTarget > 3f)
            {
                InGameLogManager.Instance.RegisterNewMessage(MessageType.NoTarget, string.Empty);
                lastMessageNoTarget = Time.time;
            }
        }


        /// <summary>
        /// Update hides the button again on the next frame unless a target qualifies.
        /// </summary>
        private void OnEnable()
        {
            if (TelekinesisButton)
            {
                TelekinesisButton.SetActive(true);
            }
        }


        /// <summary>
        /// The hold is released only when a button is assigned.
        /// </summary>
        private void OnDisable()
        {
            if (TelekinesisButton)
            {
                TelekinesisButton.SetActive(false);
                BreakTelekinesis();
            }
        }

        /// <summary>
        /// Answers whether the button should show: true while an active object is held, otherwise
        /// runs the same cast and limits as Grab without grabbing or showing messages. For humanoid
        /// hitboxes, either an NPC status or a dummy driver above the hit is enough.
        /// </summary>
        private bool CheckTarget()
        {
            if (target)
            {
                if (target.activeInHierarchy)
                {
                    return true;
                }

                // A held target that was deactivated is released, which switches the hold's
                // effects off.
                BreakTelekinesis();
                return false;
            }


            RaycastHit targetHit;
            Ray ray = unityCamera.ScreenPointToRay(TargetManager.Instance.CurrCrosshairPosition);

            switch (Method)
            {
                case GetTargetMethod.RayCast:
                    if (!Physics.Raycast(ray, out targetHit, maxDistance, ShootingLayerMask))
                    {
                        return false;
                    }

                    break;


                case GetTargetMethod.SphereCast:
                    Vector3 cameraDirectionOffset = ray.direction.normalized * SphereCastOffset;
                    ray = new Ray(ray.origin + cameraDirectionOffset, ray.direction);
                    if (!Physics.SphereCast(ray, SphereCastRadius, out targetHit, maxDistance, ShootingLayerMask))
                    {
                        return false;
                    }

                    break;


                default:
                    if (!Physics.Raycast(ray, out targetHit, maxDistance, ShootingLayerMask))
                    {
                        return false;
                    }

                    break;
            }


            if (targetHit.collider.gameObject.layer == (int) CastLayer.PseudoDynamic ||
                targetHit.collider.gameObject.layer == (int) CastLayer.Dynamic)
            {
                PseudoDynamicObject pseudoDynamicObject =
                    targetHit.collider.gameObject.GetComponent<PseudoDynamicObject>();
                if (pseudoDynamicObject)
                {
                    if (pseudoDynamicObject.BodyMass > heroPowerMass ||
                        pseudoDynamicObject.StayImpulse > heroPowerImpulse)
                    {
                        return false;
                    }
                }
                else
                {
                    targetRigidbody = targetHit.collider.gameObject.GetComponentInParent<Rigidbody>();
                    if (!targetRigidbody || targetRigidbody.mass > heroPowerMass)
                    {
                        return false;
                    }
                }

                return true;
            }


            if (targetHit.collider.gameObject.layer == (int) CastLayer.HumanoidHitbox)
            {
                if (targetHit.collider.gameObject.GetComponent<Player>())
                {
                    return false;
                }

                HumanoidStatusNPC humanoid = targetHit.collider.gameObject.GetComponentInParent<HumanoidStatusNPC>();
                if (!humanoid)
                {
                    DummyDriver dummyDriver = targetHit.collider.gameObject.GetComponentInParent<DummyDriver>();
                    if (!dummyDriver)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
