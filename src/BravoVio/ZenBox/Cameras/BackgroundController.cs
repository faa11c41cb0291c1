/*
 * Cross-fades a group of shared scene materials between palettes listed in backgroundColors. Start
 * points the skybox at the default material and applies palette 0, while ChangeBackground picks a
 * different palette at random. SetBackground stops any running fade, starts PlayBackgroundChanging
 * from the current palette to the new one, and records the new index at once. The coroutine then
 * blends every material each frame until animationTime has elapsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BravoVio.ZenBox.Utilities;
using UnityEngine;

namespace BravoVio.ZenBox.Cameras
{
    /// <summary>
    /// Contains all logic to manipulate scene background, via changing textures and materials colors.
    /// </summary>
    public class BackgroundController : ZenBoxSingleton<BackgroundController>
    {
        /// <summary>
        /// One palette: during a fade, each of these materials' properties is blended into the
        /// matching scene material.
        /// </summary>
        [Serializable]
        public class ColorSets
        {
            public Material background;
            public Material routeBottom;
            public Material routeTop;
            public Material environmentBottom;
            public Material environmentTop;
            public Material lava;
            public Material lavaGlow;
        }

        [SerializeField]
        private Material skyboxDefault;
        [SerializeField]
        private Material envirionmentTopMaterial;
        [SerializeField]
        private Material envirionmentBottoMaterial;
        [SerializeField]
        private Material routeBottomMaterial;
        [SerializeField]
        private Material routeTopMaterial;
        [SerializeField] 
        private Material lavaMaterial;
        [SerializeField]
        private Material lavaGlow;
        [SerializeField]
        private Material stampMaterial;

        /// <summary>
        /// Set from skyboxDefault in Start, so fades write into that material.
        /// </summary>
        private Material skyboxMaterial;      

        [SerializeField]
        private List<ColorSets> backgroundColors;
        private int currentColorIndex;

        private Coroutine animationCoroutine;

        [SerializeField]
        private float animationTime = 1;

        private Color flashColor = Color.white;


        void Start()
        {
            skyboxMaterial = skyboxDefault;
            SetBackground(0);
        }

        /// <summary>
        /// Randomizes material colors to set different background combinations.
        /// </summary>
        public void ChangeBackground()
        {
            var toSet = RandomizeBackgroundColor();
            SetBackground(toSet);
        }

        private int RandomizeBackgroundColor()
        {
            var random = UnityEngine.Random.Range(0, backgroundColors.Count);

            // If the roll repeats the current palette, it moves to the next one and wraps. With 4
            // sets and current 3, a roll of 3 gives 0. With only one set, the same index comes
            // back.
            if(random == currentColorIndex)
            {
                random = (random + 1) % backgroundColors.Count;
            }

            return random;
        }

        void SetBackground(int index)
        {
            if(animationCoroutine != null)
            {
                StopCoroutine(animationCoroutine);
            }

            // A fade cut short restarts from the palette stored as current, not from the partly
            // blended colors. Start's call with index 0 fades from set 0 to itself, which simply
            // applies it.
            animationCoroutine = StartCoroutine(PlayBackgroundChanging(currentColorIndex, index));

            currentColorIndex = index;
        }

        IEnumerator PlayBackgroundChanging(int startIndex, int endIndex) {

            var startSettings = backgroundColors[startIndex];
            var endSettings = backgroundColors[endIndex];

            var currentTime = 0.0f;

            while (currentTime < animationTime)
            {
                // Clamping makes the last step exactly 1. With animationTime 1 and frames of 0.4,
                // step goes 0.4, 0.8, 1.0, and then the loop ends.
                currentTime = Mathf.Min(animationTime, currentTime + Time.deltaTime);
                var step = currentTime / animationTime;

                skyboxMaterial.Lerp(startSettings.background, endSettings.background, step);

                routeBottomMaterial.Lerp(startSettings.routeBottom, endSettings.routeBottom, step);
                routeTopMaterial.Lerp(startSettings.routeTop, endSettings.routeTop, step);

                envirionmentBottoMaterial.Lerp(startSettings.environmentBottom, endSettings.environmentBottom, step);
                envirionmentTopMaterial.Lerp(startSettings.environmentTop, endSettings.environmentTop, step);

                lavaMaterial.Lerp(startSettings.lava, endSettings.lava, step);
                lavaGlow.Lerp(startSettings.lavaGlow, endSettings.lavaGlow, step);

                // The stamp color follows the target palette's route-top "_Color2" property
                // through a DOTween color tween.
                stampMaterial.DOColor(endSettings.routeTop.GetColor("_Color2"), step);

                yield return null;
            }
        }

    }
}
