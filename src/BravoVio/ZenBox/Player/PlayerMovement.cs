/*
 * Drives the player cube one grid step at a time. OnUpdate starts movement once gameplay is ready.
 * Each time the step timer runs out, MakeStep turns queued taps into a turn or a jump and tweens
 * the cube one or three cells. When the tween finishes, LookForCollisions raycasts downward: a
 * platform scores the step, shortens stepTime and may arm a trampoline jump, while lava or empty
 * space kills the player and sets a respawn position and direction. stepTime stays between the
 * difficulty's minimum and maximum, and ClampSpeed derives animationTime from it.
 */
using System;
using DG.Tweening;
using BravoVio.ZenBox.Cameras;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Prefabs;
using BravoVio.ZenBox.Utilities;
using UnityEngine;

namespace BravoVio.ZenBox.Player
{
    [Serializable]
    public class PlayerMovement
    {
        /// <summary>
        /// Points passed to StepMade: 3 for a step that was a jump and 1 for a walk.
        /// </summary>
        private const int JUMP_SCORE = 3;
        private const int DEFAULT_SCORE = 1;

        /// <summary>
        /// A "Left" step moves along +X and a "Right" step along +Z, and a jump covers three cells
        /// at once. Rotations are added in world axes, so a walk rolls the view a quarter turn and
        /// a jump a half turn.
        /// </summary>
        private static readonly Vector3
                LEFT_JUMP_VALUE = new Vector3(3.0f, 0.0f, 0.0f),
                RIGHT_JUMP_VALUE = new Vector3(0.0f, 0.0f, 3.0f),
                LEFT_JUMP_ROTATION_VALUE = new Vector3(0.0f, 0.0f, -180.0f),
                RIGHT_JUMP_ROTATION_VALUE = new Vector3(180.0f, 0.0f, 0.0f),
                LEFT_MOVEMENT_VALUE = new Vector3(1.0f, 0.0f, 0.0f),
                RIGHT_MOVEMENT_VALUE = new Vector3(0.0f, 0.0f, 1.0f),
                LEFT_ROTATION_VALUE = new Vector3(0.0f, 0.0f, -90.0f),
                RIGHT_ROTATION_VALUE = new Vector3(90.0f, 0.0f, 0.0f);
        private PlayerBehaviour playerBehaviour;
        private Transform playerTransform;
        /// <summary>
        /// The target cell of the current step. Each step adds its offset here before tweening to
        /// it, so positions build up from whole offsets rather than from the animated transform.
        /// </summary>
        private Vector3 currentPosition;
        
        private bool isMoving;
        private bool isPaused;
        private MovementDirection currentDirection;
        private bool jump;
        /// <summary>
        /// Compared against Time.timeSinceLevelLoad, so it is measured in seconds since the level
        /// loaded.
        /// </summary>
        private float nextStepTime;
        /// <summary>
        /// Taps not yet turned into a turn or jump. Turn keeps it at 2 or less, and a completed
        /// step that used a tap takes one off.
        /// </summary>
        private int tapQueue;
        /// <summary>
        /// Armed by a trampoline landing, by ForceJump or by a lava respawn. MakeStep keeps it only
        /// when a tap is queued, so without a tap the armed jump is dropped and the step is a walk.
        /// </summary>
        private bool shouldJump;

        /// <summary>
        /// Raised when each step's tween completes, with the transform position, before the landing
        /// checks run.
        /// </summary>
        public Action<Vector3> OnMakeStep;
        private Vector3 respawnPosition;
        /// <summary>
        /// Marks that the current step used a queued tap, so LookForCollisions removes exactly one
        /// tap when that step completes.
        /// </summary>
        private bool turn;
        /// <summary>
        /// True from the first step until a fall or burn. While it is false, Turn only clears the
        /// continue flag and ignores the tap.
        /// </summary>
        private bool isStarted;
        private bool isTutorialStep;

        public Vector3 RespawnPosition => respawnPosition;

        /// <summary>
        /// Paused counts as not moving for both ShouldStart and ShouldMoveByStep.
        /// </summary>
        private bool IsMoving => isMoving && !isPaused;

        [SerializeField]
        private float normalJumpPower = 0.25f;
        /// <summary>
        /// Jump height is 6 * jumpMultiplier * normalJumpPower, so with the defaults 6 * 3 * 0.25 =
        /// 4.5 units, against 0.25 for a walk.
        /// </summary>
        private int jumpMultiplier = 3;
        private bool firstTimeTutorial = true;
        private float animationTime = 0.5f;
        /// <summary>
        /// Seconds between steps. Prepare replaces this default with the difficulty maximum, and
        /// SpeedItUp and SlowDown then change it.
        /// </summary>
        private float stepTime = 2.0f;
        public float StepTime => stepTime;

        /// <summary>
        /// Must run before OnUpdate. It puts the cube at the origin facing Right and starts at the
        /// slowest step time.
        /// </summary>
        public void Prepare(PlayerBehaviour player)
        {
            playerBehaviour = player;
            playerTransform = player.transform;
            currentDirection = MovementDirection.Right;
            currentPosition = Vector3.zero;
            stepTime = GameMaster.Difficulty.MaximumStepTime;
            ClampSpeed();
        }

        /// <summary>
        /// Delays the first step by the start delay, the same delay Move gives the gameplay music
        /// and start sound.
        /// </summary>
        private void ResetNextStepTime()
        {
            nextStepTime = Time.timeSinceLevelLoad + GameMaster.GameStartDelay;
        }

        private void UpdateNextStepTime()
        {
            // shouldJump still holds this step's choice here, because it is only cleared when the
            // tween completes. A jump therefore waits two step times, e.g. 2 * 0.4 = 0.8 s, to
            // cover its tween of twice the animation time.
            nextStepTime = Time.timeSinceLevelLoad + (shouldJump ? 2 : 1) * stepTime;
        }

        /// <summary>
        /// Starts stepping and schedules the first step after the start delay rather than at once.
        /// </summary>
        public void Move()
        {
            isMoving = true;
            ResetNextStepTime();
            Sound.Instance.PlayGameplayMusic(GameMaster.GameStartDelay);
            Sound.Instance.PlaySoundWithDelay(SoundType.GameStart, GameMaster.GameStartDelay);
        }

        public void Turn()
        {
            // The continue flag is cleared on every tap first, so ShouldStart can become true
            // again even while the tap itself is ignored.
            ResumeAfterContinue();
            if (!isStarted)
            {
                return;
            }

            playerBehaviour.Bounce();
            Sound.Instance.PlaySound(SoundType.PlayerTap);
            // A tap on a tutorial step resumes play only in tutorial mode or when movement is
            // stopped.
            if (isTutorialStep)
            {
                if (GameMaster.Tutorial || !isMoving)
                {
                    TutorialPass();
                }
            }
            tapQueue++;
            // A third quick tap gives 3 % 2 = 1, so the queue never holds more than two turns.
            if (tapQueue > 2)
            {
                tapQueue %= 2;
            }
        }

        private void ResumeAfterContinue()
        {
            if (GameMaster.Instance.IsContinue)
            {
                GameMaster.Instance.IsContinue = false;
            }
        }

        /// <summary>
        /// Halts stepping. ShouldStart also stays false while isTutorialStep is set, so play waits
        /// until TutorialPass clears it.
        /// </summary>
        public void SetTutorialBehaviour()
        {
            isMoving = false;
            isTutorialStep = true;
        }

        private void TutorialPass()
        {
            isTutorialStep = false;
            // Killing with completion first ends any running slow-motion tween. A new tween with
            // the same id then brings timeScale back to 1 over 0.2 s.
            DOTween.Kill("Slowmotion", true);
            DOTween.To(() => Time.timeScale, (x) => Time.timeScale = x, 1.0f, 0.2f).SetId("Slowmotion");
            
            
            CameraFollowBehaviour.Instance.ResetZoom(0.1f);
            Resume();
        }

        /// <summary>
        /// Restarts stepping. In tutorial mode, input is blocked once play resumes.
        /// </summary>
        private void Resume()
        {
            isMoving = true;
            Sound.Instance.SpeedUpMusic();
            if (GameMaster.Tutorial)
            {
                InputController.Instance.BlockInput();
            }
        }

        public void Stop()
        {
            isMoving = false;
        }

        /// <summary>
        /// Per-frame driver. Move pushes nextStepTime past the start delay, so a start and a step
        /// never happen in the same frame unless that delay is zero.
        /// </summary>
        public void OnUpdate()
        {
            if (ShouldStart())
            {
                Move();
            }

            if (ShouldMoveByStep())
            {
                isStarted = true;
                MakeStep();
                UpdateNextStepTime();
            }
        }

        private bool ShouldStart()
        {
            // All five must hold: gameplay running, player spawned, not already moving, no
            // tutorial step pending, and no continue prompt open.
            return GameMaster.Instance.IsInGameplay && playerBehaviour.IsSpawned && !IsMoving && !isTutorialStep && !GameMaster.Instance.IsContinue;
        }

        private bool ShouldMoveByStep()
        {
            return !playerBehaviour.IsDead && IsMoving && Time.timeSinceLevelLoad >= nextStepTime;
        }

        private void MakeStep()
        {
            // Any queued tap, used for a turn or for a jump, is marked to be removed when this
            // step completes.
            if (tapQueue != 0)
            {
                turn = true;

            }

            shouldJump &= tapQueue != 0;
            // With a tap queued and no jump, the direction flips. With a jump, the tap is spent on
            // the jump and the direction is kept.
            if (!shouldJump && tapQueue > 0)
            {
                currentDirection = currentDirection == MovementDirection.Right? MovementDirection.Left : MovementDirection.Right;
            }

            if (shouldJump)
            {
                Jump();
            }
            else
            {
                Walk();
            }
        }

        /// <summary>
        /// The transform hops to currentPosition while only the view rotates, so the roll does not
        /// change the transform that the raycasts read. LookForCollisions runs when both tweens
        /// end.
        /// </summary>
        private void Walk()
        {
            var isMovingRight = currentDirection == MovementDirection.Right;
            var rotationValue = isMovingRight ? RIGHT_ROTATION_VALUE : LEFT_ROTATION_VALUE;
            currentPosition += isMovingRight ? RIGHT_MOVEMENT_VALUE : LEFT_MOVEMENT_VALUE;
            var sequence = DOTween.Sequence();

            sequence.Append(playerTransform.DOJump(currentPosition, normalJumpPower, 1, animationTime));
            sequence.Join(playerBehaviour.view.transform.DORotate(rotationValue, animationTime, RotateMode.WorldAxisAdd));
            sequence.OnComplete(LookForCollisions);
        }

        /// <summary>
        /// The jump tween lasts twice animationTime and its sound is delayed by animationTime, so
        /// it plays midway through. SetEase on the sequence applies InQuad to the whole jump.
        /// </summary>
        private void Jump()
        {
            var isMovingRight = currentDirection == MovementDirection.Right;
            var rotationValue = isMovingRight ? RIGHT_JUMP_ROTATION_VALUE : LEFT_JUMP_ROTATION_VALUE;
            var jumpTime = 2 * animationTime;
            currentPosition += isMovingRight ? RIGHT_JUMP_VALUE : LEFT_JUMP_VALUE;

            Sound.Instance.PlaySoundWithDelay(SoundType.Jump, animationTime);

            var series = DOTween.Sequence().Append(playerTransform.DOJump(currentPosition, 6 * jumpMultiplier * normalJumpPower, 1, jumpTime)).SetEase(Ease.InQuad);
            series.Join(playerBehaviour.view.transform.DOBlendableRotateBy(rotationValue, jumpTime, RotateMode.WorldAxisAdd));
            series.OnComplete(LookForCollisions);
        }

        /// <summary>
        /// Order matters: listeners get the landing position first, then the used tap is consumed,
        /// then the downward raycast with unlimited range decides the outcome.
        /// </summary>
        private void LookForCollisions()
        {
            OnMakeStep?.Invoke(playerBehaviour.transform.position);
            if (turn && tapQueue > 0)
            {
                tapQueue--;
                turn = false;
            }
            
            RaycastHit[] hits = Physics.RaycastAll(playerTransform.position, -playerTransform.up, float.MaxValue);

            // A platform hit counts as a landing even if lava was hit too, because the platform is
            // checked first. On a miss, the queue and start flag reset before the lava check picks
            // the kind of death.
            if (!IsOnPlatform(hits))
            {
                isStarted = false;
                tapQueue = 0;
                if (IsOnLava(hits))
                {
                    playerBehaviour.BurnPlayer();
                    SetPositionAfterBurn();                    
                }
                else
                {
                    playerBehaviour.KillPlayer();
                    SetPositionAfterFall();
                }
                return;
            }
            
            SpeedItUp(); 
            // shouldJump still describes the step just finished, so it picks the score before
            // being cleared and then re-armed by a trampoline underneath.
            playerBehaviour.StepMade(shouldJump? JUMP_SCORE : DEFAULT_SCORE);
            shouldJump = false;
            if (IsOnTrampoline(hits))
            {
                shouldJump = true;
            }
        }

        /// <summary>
        /// Arms a jump and holds the start until the tutorial tap. That tap also fills tapQueue,
        /// which the jump needs to survive MakeStep.
        /// </summary>
        public void ForceJump()
        {
            shouldJump = true;
            isTutorialStep = true;
        }

        /// <summary>
        /// Moving Right (+Z), the respawn is one cell back on Z and one over on X, e.g. (2,0,5)
        /// becomes (3,0,4). Moving Left, the offsets are reversed. Both positions are set so the
        /// next step starts from here.
        /// </summary>
        private void SetPositionAfterFall()
        {
            var position = playerTransform.position;

            if (currentDirection == MovementDirection.Right)
            {
                position.z -= 1.0f;
                position.x += 1.0f;
            }
            else
            {
                position.z += 1.0f;
                position.x -= 1.0f;
            }

            respawnPosition = currentPosition = position;
            currentDirection = GetNextDirection();
        }

        /// <summary>
        /// Probes the cell at +X, the next Left cell: a platform or lava there means go Left.
        /// Otherwise it probes +Z and goes Right without testing what is there. If the last probed
        /// cell is lava, it arms a jump and queues a tap so the first step clears it.
        /// </summary>
        private MovementDirection GetNextDirection()
        {
            MovementDirection nextDirection;
            Vector3 respawnCheckPosition = respawnPosition + Vector3.right;
            var hits = Physics.RaycastAll(respawnCheckPosition, -playerTransform.up, float.MaxValue);
            if (IsOnPlatform(hits) || IsOnLava(hits))
            {
                nextDirection = MovementDirection.Left;
            }
            else
            {
                respawnCheckPosition = respawnPosition + Vector3.forward;
                hits = Physics.RaycastAll(respawnCheckPosition, -playerTransform.up, float.MaxValue);
                nextDirection = MovementDirection.Right;                
            }

            if (IsOnLava(hits))
            {
                shouldJump = true;
                tapQueue++;
            }

            return nextDirection;
        }

        /// <summary>
        /// Respawns two cells ahead along the current direction, e.g. burnt at (4,0,1) moving Left
        /// gives (6,0,1), then picks the direction from the new cell.
        /// </summary>
        private void SetPositionAfterBurn()
        {
            var position = playerTransform.position;

            if (currentDirection == MovementDirection.Right)
            {
                position.z += 2.0f;
            }
            else
            {
                position.x += 2.0f;
            }

            respawnPosition = currentPosition = position;
            currentDirection = GetNextDirection();
        }

        private bool IsOnLava(RaycastHit[] hits)
        {
            // True if any hit's object is on the lava layer. The platform and trampoline checks
            // below work the same way for their layers.
            return Array.Exists(hits, (hit) => hit.transform.gameObject.layer == LayerConverter.GetLayerId(LayerType.Lava));
        }

        private static bool IsOnPlatform(RaycastHit[] hits)
        {
            return Array.Exists(hits, (hit) => hit.transform.gameObject.layer == LayerConverter.GetLayerId(LayerType.Platform));
        }

        private static bool IsOnTrampoline(RaycastHit[] hits)
        {
            return Array.Exists(hits, (hit) => hit.transform.gameObject.layer == LayerConverter.GetLayerId(LayerType.Trampoline));
        }

        /// <summary>
        /// Does nothing in tutorial mode or once stepTime is within 0.001 of the minimum.
        /// </summary>
        private void SpeedItUp()
        {
            if (GameMaster.Tutorial)
            {
                return;
            }
            if (Math.Abs(stepTime - GameMaster.Difficulty.MinimumStepTime) < 0.001f)
            {
                return;
            }
            stepTime -= GameMaster.Difficulty.StepTimeDecreaseFactor;
            ClampSpeed();
            // Audio speed is the maximum step time divided by the current one, e.g. 0.5 / 0.4 =
            // 1.25.
            Sound.Instance.SetAudioSpeed(GameMaster.Difficulty.MaximumStepTime / stepTime);
        }

        public void SlowDown()
        {
            // Grows stepTime in proportion, e.g. a factor of 0.2 turns 0.4 s into 0.48 s, before
            // clamping.
            stepTime += GameMaster.Difficulty.SpeedSlowDownFactor * stepTime;
            ClampSpeed();
            Sound.Instance.SetAudioSpeed(GameMaster.Difficulty.MaximumStepTime / stepTime);
        }

        private void ClampSpeed()
        {
            stepTime = Mathf.Clamp(stepTime, GameMaster.Difficulty.MinimumStepTime,
                GameMaster.Difficulty.MaximumStepTime);
            // animationTime is 0.75 * stepTime limited to 0.2–0.3 s, e.g. 0.6 gives 0.3 and 0.3
            // gives 0.225. It only varies for step times between about 0.27 and 0.4.
            animationTime = Mathf.Clamp(0.75f * stepTime, 0.2f, 0.3f);
        }
    }
}
