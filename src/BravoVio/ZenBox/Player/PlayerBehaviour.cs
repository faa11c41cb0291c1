/*
 * Runs the player's lifecycle: a spawn drop, two death animations, per-step score counting, and
 * skin and colour setup. Awake captures the default scale, spawns the player and prepares
 * PlayerMovement, and Update hands every frame to that movement. BurnPlayer and KillPlayer each
 * replace the shared killSequence and then call Dead, which stops movement and reports game over
 * at once while the animation keeps playing. Spawn goes through Reset, which undoes any death
 * state: layers, glow colour, scale, position and isDead. isSpawned turns true only once the spawn
 * sequence ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BravoVio.ZenBox.Cameras;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Utilities;
using UnityEngine;

namespace BravoVio.ZenBox.Player
{
    public class PlayerBehaviour : MonoBehaviour
    {
        [SerializeField]
        private PlayerMovement movement;
        [Header("Customizations")]
        [SerializeField]
        private ColorSet defaultSet;
        [SerializeField]
        private List<ColorSet> colorSets;
        [Header("Materials")]
        [SerializeField]
        private Material playerMaterial;
        [SerializeField]
        private Material glowMaterial;
        [SerializeField]
        private Material trailsMaterial;
        [Header("References")]
        [SerializeField]
        private GameObject glow;

        [SerializeField]
        private GameObject defaultSkin;

        [SerializeField]
        private GameObject burnParticle;

        [SerializeField]
        private GameObject trails;

        [HideInInspector]
        public GameObject view;

        private const float SPAWN_HEIGHT = 7f;
        private bool isDead;
        private Vector3 defaultScale;
        public PlayerMovement Movement { get => movement; }
        public bool IsSpawned => isSpawned;
        public bool IsDead => isDead;

        private Sequence killSequence;
        private bool isSpawned;
        private Color defaultGlowColor;

        private void Awake()
        {
            // Captured before Spawn because Reset restores this scale after a squashing death.
            defaultScale = transform.localScale;
            GamestateController.Instance.SetCurrentItems();
            // Spawn and Reset touch view, so view must already be assigned when this runs.
            Spawn();
            Movement.Prepare(this);
        }
        private void Start()
        {
            CameraFollowBehaviour.Instance.SetTarget(transform);
        }

        void Update()
        {
            Movement.OnUpdate();
        }


        public void OnGameplayStart()
        {
            ShowTap();
        }
        private void ShowTap()
        {
            GameMaster.TapMarker.ShowTapMarker(Input.mousePosition);
        }

        /// <summary>
        /// Reset places the player at the respawn position raised to SPAWN_HEIGHT (7). The sequence
        /// drops it to y 0 in 0.8 s, shows a wave, then flashes the view scale by +0.2.
        /// </summary>
        public void Spawn()
        {
            Reset();
            Sequence sequence = DOTween.Sequence();
            sequence.Append(transform.DOMoveY(0f, 0.8f).SetEase(Ease.InExpo).OnStepComplete(GameMaster.LevelGenerator.ShowWave));
            sequence.Append(view.transform.DOScale(0.2f, 0.5f).SetRelative().SetEase(Ease.InOutFlash, 8f, 1f));
            sequence.OnComplete(OnSpawnComplete);
        }

        private void OnSpawnComplete()
        {
            // isSpawned stays false for the whole spawn sequence.
            isSpawned = true;
            trails.Deactivate();
        }

        public void BurnPlayer()
        {
            // Multiplying by (1,1,1,0) keeps RGB and zeroes alpha, which hides the glow. Reset
            // restores defaultGlowColor.
            glowMaterial.color *= new Color(1f, 1f, 1f, 0f);
            ChangeLayerToPlatform();
            Sound.Instance.PlaySound(SoundType.Kill);

            SpawnParticle();

            // Kill(true) completes any earlier kill sequence before it is replaced.
            killSequence.Kill(true);
            killSequence = DOTween.Sequence();
            // The player sinks to y -0.6 while squashing to 0.1 height over 1 s. It then sinks to
            // y -2 while stretching back to 0.7 height over 2 s.
            killSequence.Append(transform.DOMoveY(-0.6f, 1f));
            killSequence.Join(transform.DOScale(new Vector3(0.75f, 0.1f, 0.75f), 1));
            killSequence.Append(transform.DOMoveY(-2, 2f));
            killSequence.Join(transform.DOScaleY(0.7f, 2f));

            Dead();
        }

        private void SpawnParticle()
        {
            Instantiate(burnParticle, transform.position, burnParticle.transform.rotation);
        }

        public void KillPlayer()
        {
            Sound.Instance.PlaySound(SoundType.Kill);

            killSequence.Kill(true);
            killSequence = DOTween.Sequence();
            // The layer changes only after the 0.4 s punch, so the player keeps reacting to
            // Player-layer triggers until then.
            killSequence.Append(transform.DOPunchRotation(Vector3.up * 15, 0.4f, 25, 1f).OnStepComplete(ChangeLayerToPlatform));
            killSequence.Join(glowMaterial.DOFade(0.5f, 0.4f).SetEase(Ease.OutFlash, 15f, 1f));
            // Ease.OutExpo makes the fall to y -20 fast at first.
            killSequence.Append(transform.DOMoveY(-20, 2f).SetEase(Ease.OutExpo));

            Dead();
        }

        public void StepMade(int score)
        {
            GameMaster.LevelGenerator.ShowWave();
            StartCoroutine(UpdateScore(score));
        }

      

        IEnumerator UpdateScore(int score)
        {
            // The step time is split evenly across the points. For example, StepTime 0.6 and score
            // 3 add one point every 0.2 s. With a score of 0 or less the loop does not run.
            float time = Movement.StepTime / score;
            while (score > 0)
            {
                score--;
                GameMaster.Instance.Score(1);
                GameMaster.LevelGenerator.TrySpawnNextPlatforms();
                yield return new WaitForSeconds(time);
            }
        }
        void Dead()
        {
            isDead = true;
            isSpawned = false;
            Movement.Stop();
            GameMaster.Instance.GameOver();
        }



        /// <summary>
        /// Moves the root, view and glow off the Player layer, so Player-layer triggers such as the
        /// high-score marker stop reacting.
        /// </summary>
        private void ChangeLayerToPlatform()
        {
            trails.Activate();
            gameObject.layer = LayerConverter.GetLayerId(LayerType.Platform);
            view.layer = LayerConverter.GetLayerId(LayerType.Platform);
            glow.layer = LayerConverter.GetLayerId(LayerType.Platform);
        }
        /// <summary>
        /// Restores the alive state that the death paths changed, and moves the player to the
        /// respawn column at SPAWN_HEIGHT.
        /// </summary>
        private void Reset()
        {
            gameObject.layer = LayerConverter.GetLayerId(LayerType.Player);
            view.layer = LayerConverter.GetLayerId(LayerType.Player);
            glow.layer = LayerConverter.GetLayerId(LayerType.Player);
            glowMaterial.color = defaultGlowColor;
            killSequence.Kill(true);
            isDead = false;
            Vector3 position = Movement.RespawnPosition;
            position.y = SPAWN_HEIGHT;
            transform.position = position;
            transform.localScale = defaultScale;
            trails.Activate();
            glow.Activate();
        }
        public void Bounce()
        {
            // Completes the previous scale tween first, so relative bounces do not stack from a
            // mid-tween scale.
            view.transform.DOKill(true);
            view.transform.DOBlendableScaleBy(Vector3.one * 0.2f, 0.5f).SetRelative().SetEase(Ease.InOutFlash, 8f, 1f);
        }

        /// <summary>
        /// Replaces the current view with a new child instance at the player's position, using
        /// defaultSkin when skin is null. Movement is prepared again because the view it uses has
        /// changed.
        /// </summary>
        public void SetPlayerSkin(GameObject skin)
        {
            if (view != null)
            {
                Destroy(view.gameObject);
            }
            if (skin == null)
            {
                Debug.Log("Skin is null");
                skin = defaultSkin;
            }
            view = Instantiate(skin, transform.position, Quaternion.identity, transform);
            Movement.Prepare(this);
        }
        public void SetPlayerColor(string itemId)
        {
            // An unknown or null id falls back to defaultSet.
            var set = colorSets.Find(x => x.SetId == itemId);

            if (set == null)
            {
                UpdateMaterials(defaultSet);
            }
            else
            {
                UpdateMaterials(set);
            }
        }

        /// <summary>
        /// These materials are edited directly, so the colours affect every renderer that shares
        /// them. _ColorR, _ColorG and _ColorB take the left, top and right colours.
        /// defaultGlowColor is read afterwards, so Reset restores this set's glow.
        /// </summary>
        private void UpdateMaterials(ColorSet set)
        {
            playerMaterial.SetColor("_ColorR", set.LeftColor);
            playerMaterial.SetColor("_ColorG", set.TopColor);
            playerMaterial.SetColor("_ColorB", set.RightColor);
            glowMaterial.SetColor("_Color", set.glowColor);
            trailsMaterial.SetColor("_Color", set.glowColor);
            defaultGlowColor = glowMaterial.color;
        }

        /// <summary>
        /// Serializable so colour sets can be edited in the Inspector. Every colour defaults to
        /// white.
        /// </summary>
        [Serializable]
        public class ColorSet
        {
            public string SetId;
            public Color LeftColor = Color.white;
            public Color TopColor = Color.white;
            public Color RightColor = Color.white;
            public Color glowColor = Color.white;
        }
    }
}
