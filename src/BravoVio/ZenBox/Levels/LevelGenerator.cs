/*
 * Builds the level one row at a time from PlatformContainer templates. PrepareLevel reads the
 * difficulty settings and lays down the opening rows, from either the tutorial container or the
 * normal startup container. After that, each TrySpawnNextPlatforms call spawns the next sortOrder
 * group of the current container. Once a container's elements are used up, the call moves the grid
 * cursor past it, may flip direction, and picks a random container from the first platformsCount
 * entries. Each row can also get tutorial markers, a high-score marker, a delayed gem and
 * decorative environment platforms, and the turn and gem chances grow on each miss and reset on
 * each hit.
 */
using System.Collections;
using System.Collections.Generic;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Gameplay;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Player;
using BravoVio.ZenBox.Prefabs;
using BravoVio.ZenBox.Scripts.Effects;
using BravoVio.ZenBox.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BravoVio.ZenBox.Levels
{
    public class LevelGenerator : PrefabsController
    {
        [Header("StartupConfiguration")]
        [SerializeField] private PlatformContainer tutorialStartupPlatform;
        [SerializeField] private PlatformContainer startupPlatform;
        [SerializeField] private StaticTutorialBehaviour staticTutorial;
        [SerializeField] private DynamicTutorialBehaviour dynamicTutorial;
        [SerializeField] private EndTutorial endTutorial;
        [SerializeField] private int startupPlatformsCount = 12;
        
        [Header("Platform Prefabs")]
        [SerializeField] private List<PlatformContainer> platforms;
        [SerializeField] private GameObject waveEffect;
        
        [Header("Gems")]
        [SerializeField] private Gem gemPrefab;

        [Header("High Score")]
        [SerializeField] private GameObject highScore;
        
        /// <summary>
        /// This is the floor that chanceToChangeDirection resets to after a turn. Difficulty calls
        /// raise it toward 75, but the new floor only takes effect at the next reset.
        /// </summary>
        private float minChanceToChangeDirection = 5f;
        private float minChanceToSpawnGems;

        /// <summary>
        /// The number of leading entries in the platforms list that random selection may pick.
        /// Range's upper bound is exclusive, so 3 allows indexes 0 to 2.
        /// </summary>
        private int platformsCount = 3;
        /// <summary>
        /// The grid origin of the current container. Each element's position is added to it.
        /// </summary>
        private IntVector nextSpawnPosition;
        private MovementDirection currentDirection;
        private float chanceToSpawnGems;
        private float chanceToChangeDirection;
        private PlatformContainer lastPlatform;
        /// <summary>
        /// Counts elements of lastPlatform spawned so far. When it reaches stageElements.Count, the
        /// container is used up.
        /// </summary>
        private int spawnedIndex;
        /// <summary>
        /// The sortOrder of the last group spawned. It is incremented before lookup, so groups
        /// start at 1.
        /// </summary>
        private int sortIndex;
        /// <summary>
        /// Counts SpawnNext calls (rows), not single platforms. Starting at -1 makes the first row
        /// 0. It drives the high-score marker and the gem threshold.
        /// </summary>
        private int spawnedPlatformCount = -1;
        private bool isStartupPlatform;
        /// <summary>
        /// The sortOrder of the last tutorial element in the tutorial startup container. It caps
        /// how far rows go while the tutorial is running.
        /// </summary>
        private int lastTutorialIndex;

        /// <summary>
        /// The jump and turn static hints are one-shot. These flags are cleared once each hint has
        /// been shown.
        /// </summary>
        private bool isFirstJump = true;
        private bool isFirstTurn = true;
        
        public void PrepareLevel()
        {
            currentDirection = MovementDirection.Right;
            nextSpawnPosition = new IntVector(0,0);
            
            // The difficulty values are read first, so the startup rows use the configured
            // container count and chances.
            platformsCount = GameMaster.Difficulty.StartupLevelsCount;
            chanceToChangeDirection = minChanceToChangeDirection = GameMaster.Difficulty.ChanceToChangeDirection;
            chanceToSpawnGems = minChanceToSpawnGems = GameMaster.Difficulty.ChanceToSpawnGems;
            GenerateNewLevel();
        }

        private void GenerateNewLevel()
        {
            currentDirection = MovementDirection.Right;
            sortIndex = 0;
            isStartupPlatform = true;
            
            if (GameMaster.Tutorial)
            {
                SpawnTutorialStartup();
            }
            else
            {
                SpawnStartup();
            }
        }

        private void SpawnStartup()
        {
            lastPlatform = startupPlatform;
            for (var i = 0; i < startupPlatformsCount; i++)
            {
                TrySpawnNextPlatforms();
            }
        }

        private void SpawnTutorialStartup()
        {
            lastPlatform = tutorialStartupPlatform;
            // FindLast takes the last element flagged isTutorial, and the loop then requests that
            // many rows. For example, a sortOrder of 6 gives six calls, covering groups 1 to 6.
            lastTutorialIndex = lastPlatform.stageElements.FindLast(x => x.isTutorial).sortOrder;
            for (var i = 0; i < lastTutorialIndex; i++)
            {
                TrySpawnNextPlatforms();
            }
        }

        /// <summary>
        /// Requests startupPlatformsCount rows, one per frame. SpawnNext does nothing while
        /// GameMaster.Tutorial is set and the last tutorial row is reached, so rows only appear
        /// once that flag is off.
        /// </summary>
        public IEnumerator GenerateLevelAfterTutorial()
        {
            for (var i = 0; i < startupPlatformsCount; i++)
            {
                TrySpawnNextPlatforms();
                yield return null;
            }
        }
        
        public void TrySpawnNextPlatforms()
        {
            // Spawns the next group while the current container still has unspawned elements.
            // Otherwise it moves on to a new container.
            if (spawnedIndex < lastPlatform.stageElements.Count)
            {
                SpawnNext();
                return;
            }
            
            TryChangeDirection();
            
            SpawnPlatform();
        }

        private void TryChangeDirection()
        {
            // A hit flips left/right and drops the chance back to its minimum. A miss raises it by
            // the difficulty factor, so a minimum of 5 with a factor of 5 gives 5, 10, 15 over
            // successive misses.
            if (Mathematics.IsInPercentRange(chanceToChangeDirection))
            {
                chanceToChangeDirection = minChanceToChangeDirection;
                currentDirection = currentDirection == MovementDirection.Right ? MovementDirection.Left : MovementDirection.Right;
            }
            else { chanceToChangeDirection += GameMaster.Difficulty.ChangeDirectionChanceIncreaseFactor; }
        }

        private bool ShouldSpawnGem()
        {
            // Uses the same grow-on-miss, reset-on-hit scheme as the turn chance, applied to gems.
            if (Mathematics.IsInPercentRange(chanceToSpawnGems))
            {
                chanceToSpawnGems = minChanceToSpawnGems;
                return true;
            }
        
            chanceToSpawnGems += GameMaster.Difficulty.GemChanceIncreaseFactor;
            return false;
        }

        private void SpawnPlatform()
        {
            // Must run before lastPlatform is replaced, so the cursor moves by the size of the
            // container just finished.
            SetLastPlatformPosition(lastPlatform.size);
            sortIndex = 0;
            spawnedIndex = 0;
            // platformsCount must not exceed platforms.Count. IncreaseDifficulty stops growing it
            // at that count.
            lastPlatform = platforms[Random.Range(0, platformsCount)];
            isStartupPlatform = false;
            SpawnNext();
        }

        private void SpawnNext()
        {
            // In the tutorial, this stops once the last tutorial row exists. No counters change on
            // these calls.
            if (GameMaster.Tutorial && sortIndex == lastTutorialIndex)
            {
                return;
            }
            
            spawnedPlatformCount++;
            
            sortIndex++;
            // This local list of elements hides the platforms field (the container list) for the
            // rest of the method.
            var platforms = lastPlatform.stageElements.FindAll(x => x.sortOrder == sortIndex);

            var platformPositions = new List<Vector3>();
            for (var i = 0; i < platforms.Count; i++)
            {
                var platformType = platforms[i].platformType;
                
                // The inherited prefab list is indexed by the PlatformType enum's integer value,
                // so its order must match the enum.
                var spawnedPlatform = Spawn<PlatformBase>(prefabs[(int)platformType]);
                
                var platformPositionInCell = nextSpawnPosition;
                platformPositionInCell.x += platforms[i].position.x;
                platformPositionInCell.y += platforms[i].position.y;
                var targetPosition = platformPositionInCell.ToPositionVector();
                
                spawnedPlatform.transform.position = targetPosition;
                // Every platform in the row is collected and handed to the environment generator
                // at the end. An empty group yields an empty list, which that generator ignores.
                platformPositions.Add(spawnedPlatform.transform.position);

                ShowHighScore(spawnedPlatform);
                if (platforms[i].isTutorial)
                {
                    ShowTutorial(targetPosition, platformType);
                }
                
                // Outside the tutorial, the first Jump platform gets the static hint.
                // ShowStaticTutorial then clears isFirstJump, so later Jump platforms get no hint.
                if (!GameMaster.Tutorial && isFirstJump && platformType == PlatformType.Jump)
                {
                    ShowStaticTutorial(targetPosition, platformType);
                }

                SpawnGemOnPlatform(spawnedPlatform, platforms[i]);
                PlaySpawnAnimation(spawnedPlatform, platforms[i]);

                // The count goes up per element rather than per row, which matches the comparison
                // with stageElements.Count.
                spawnedIndex++;
            }
            
            GameMaster.EnvironmentGenerator.Spawn(platformPositions);
        }

        private void ShowTutorial(Vector3 targetPosition, PlatformType platformType)
        {
            // The first group of a container shows the turn hint, and only once, because of
            // isFirstTurn.
            if (sortIndex == 1)
            {
                ShowStaticTutorial(targetPosition, PlatformType.Startup);
                return;
            }
            
            // The dynamic path clears isFirstJump, so the static Jump hint never appears after a
            // forced or running tutorial.
            if (ConsoleParameters.ForceTutorial || GameMaster.Tutorial)
            {
                isFirstJump = false;
                // The last tutorial row gets the end marker plus a dynamic hint with the Startup
                // text.
                if (sortIndex == lastTutorialIndex)
                {
                    ShowEndTutorial(targetPosition);
                    ShowDynamicTutorial(targetPosition, PlatformType.Startup);
                    return;
                }
                
                ShowDynamicTutorial(targetPosition, platformType);
            }
            else
            {
                ShowStaticTutorial(targetPosition, platformType);
            }
        }

        private void ShowEndTutorial(Vector3 targetPosition)
        {
            Instantiate(endTutorial, targetPosition, Quaternion.identity);
        }

        private void ShowDynamicTutorial(Vector3 targetPosition, PlatformType platformType)
        {
            var tutorial = Instantiate(dynamicTutorial, targetPosition, Quaternion.identity);
            tutorial.SetText(platformType);
        }

        private void ShowStaticTutorial(Vector3 targetPosition, PlatformType platformType)
        {
            // Jump and Startup hints are each shown once; every other type is shown each time.
            if (platformType is PlatformType.Jump)
            {
                if(isFirstJump == false) {return;}
                isFirstJump = false;
            }

            if (platformType is PlatformType.Startup)
            {
                if(isFirstTurn == false) {return;}
                isFirstTurn = false;   
            }
            
            var tutorial = Instantiate(staticTutorial, targetPosition, Quaternion.identity);
            tutorial.ShowTutorial(platformType);
        }

        public void ShowContinueTutorial()
        {
            // The hint is placed at the player's respawn position, not at a platform.
            var tutorial = Instantiate(staticTutorial, GameMaster.Player.Movement.RespawnPosition, Quaternion.identity);
            tutorial.ShowContinueTutorial();
        }

        public void UpdateHighScoreAfterContinue()
        {
            // Moves the row counter back by one, so the high-score marker and the gem threshold
            // are reached one row later.
            spawnedPlatformCount--;
        }

        private void ShowHighScore(PlatformBase spawnedPlatform)
        {
            // Applies only when the best score is above 5. With a best score of 20, every platform
            // in row 20 gets a listener that places the marker when that platform is shown.
            if (GamestateController.Instance.Gamestate.GetBestScore() > 5 && spawnedPlatformCount == GamestateController.Instance.Gamestate.GetBestScore())
            {
                spawnedPlatform.OnShow.AddListener(() =>
                {
                    Instantiate(highScore, spawnedPlatform.transform.position, Quaternion.identity);
                });
            }
        }

        private static void PlaySpawnAnimation(PlatformBase spawnedPlatform, PlatformContainer.SortedPlatforms queuedPlatforms)
        {
            spawnedPlatform.PlaySpawnAnimation(queuedPlatforms.animated);
        }

        private void SpawnGemOnPlatform(PlatformBase spawnedPlatform, PlatformContainer.SortedPlatforms queuedPlatforms)
        {
            // Gems appear only outside the tutorial, after more than 10 rows, and only on Basic
            // platforms.
            if (!GameMaster.Tutorial && spawnedPlatformCount > 10 && spawnedPlatform.Type == PlatformType.Basic)
            {
                // forceGem short-circuits the roll, so a forced gem leaves chanceToSpawnGems
                // unchanged.
                if (queuedPlatforms.forceGem || ShouldSpawnGem())
                {
                    // The gem waits for the platform's OnShow and then a further 0.2 s. It is
                    // placed at the platform's position at that moment.
                    spawnedPlatform.OnShow.AddListener(() =>
                    {
                        StartCoroutine(SpawnGemWithDelay(spawnedPlatform));
                    });
                }
            }
        }
        
        private IEnumerator SpawnGemWithDelay(PlatformBase spawnedPlatform)
        {
            yield return new WaitForSeconds(0.2f);
            var gem = Spawn<Gem>(gemPrefab.gameObject);
            gem.transform.position = spawnedPlatform.transform.position;
        }
        
        private void SetLastPlatformPosition(IntVector size)
        {
            // The cursor moves by the container's size minus one on the travel axis. A 3x2
            // container moves it (+2, +2) going Right and (+3, +1) going Left.
            nextSpawnPosition.x += size.x - (currentDirection == MovementDirection.Right ? 1 : 0);
            nextSpawnPosition.y += size.y - (currentDirection == MovementDirection.Left ? 1 : 0);
        }

        public void IncreaseDifficulty()
        {
            // Once every container is unlocked, difficulty rises through turn chance instead,
            // clamped like IncreaseChangeDirection.
            if (platformsCount == platforms.Count)
            {
                // Each call raises the turn-chance floor by 5, up to 75.
                minChanceToChangeDirection += 5;
                minChanceToChangeDirection = Mathf.Clamp(minChanceToChangeDirection, 0f, 75f);
                return;
            }
            
            // Otherwise, one more container becomes eligible for random selection.
            platformsCount++;
        }

        public void IncreaseChangeDirection()
        {
            // Only the floor changes here. The current chance picks it up at its next reset after
            // a turn.
            minChanceToChangeDirection += GameMaster.Difficulty.ChangeDirectionChanceIncreaseFactor;
            minChanceToChangeDirection = Mathf.Clamp(minChanceToChangeDirection, 0f, 75f);
        }

        public void ShowWave()
        {
            StartCoroutine(BlinkWave());
        }
        
        /// <summary>
        /// The wave is taken from the inherited pool at the player's position. It is despawned
        /// after one second.
        /// </summary>
        private IEnumerator BlinkWave()
        {
            var wave = Spawn<WaveEffect>(waveEffect);
            wave.transform.position = GameMaster.Player.transform.position;
            yield return new WaitForSeconds(1f);
            Despawn(wave.gameObject);
        }
    }
}
