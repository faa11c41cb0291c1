/*
 * Stores tunable difficulty values in an asset created from Unity's Create menu and exposes them
 * read-only. Every getter returns its field unchanged except SpeedSlowDownFactor, which converts a
 * percent to a fraction.
 */
using DG.Tweening;
using H.Framework.Config;
using UnityEngine;

namespace BravoVio.ZenBox.Configs
{
	[CreateAssetMenu(fileName = "ZenBoxDifficultyConfig.asset", menuName = "Dorrania/ZenBox/DifficultyConfig")]
	public class DifficultyConfig : AbstractConfig
	{
		/// <summary>
		/// Entered as a percent in the inspector; readers get it divided by 100.
		/// </summary>
		[SerializeField]
		private float speedSlowDownFactor = 50f;
		/// <summary>
		/// The gem and direction chances each come with an increase factor; this class only stores
		/// them, so how the chances grow is decided by the code that reads them.
		/// </summary>
		[SerializeField]
		private float chanceToSpawnGems = 10;
		[SerializeField]
		private float gemChanceIncreaseFactor = 2;
		[SerializeField]
		private float chanceToChangeDirection = 30;
		[SerializeField]
		private float changeDirectionChanceIncreaseFactor = 10f;
		/// <summary>
		/// Together with minimumStepTime, this bounds the step time; the defaults span 0.2 to 0.6.
		/// </summary>
		[SerializeField]
		private float maximumStepTime = 0.6f;
		[SerializeField]
		private float minimumStepTime = .2f;
		[SerializeField]
		private float stepTimeDecreaseFactor = .005f;
		[SerializeField]
		private int switchBackgroundStep = 10;
		[SerializeField]
		private int switchDifficultyStep = 10;
		[SerializeField]
		private int startupLevelsCount = 3;


		public float ChanceToSpawnGems { get { return chanceToSpawnGems; } }

		public float GemChanceIncreaseFactor { get { return gemChanceIncreaseFactor; } }

		public float ChanceToChangeDirection { get { return chanceToChangeDirection; } }

		public float ChangeDirectionChanceIncreaseFactor { get { return changeDirectionChanceIncreaseFactor; } }

		public float MaximumStepTime { get { return maximumStepTime; } }

		public float MinimumStepTime { get { return minimumStepTime; } }

		/// <summary>
		/// How many steps should pass before background will change.
		/// </summary>
		public int SwitchBackgroundStep { get { return switchBackgroundStep; } }

		public int SwitchDifficultyStep { get { return switchDifficultyStep; } }

		public int StartupLevelsCount { get { return startupLevelsCount; } }

		public float StepTimeDecreaseFactor { get { return stepTimeDecreaseFactor; } }

		/// <summary>
		/// Adjustment for gameplay speed, given in percent.
		/// </summary>
		public float SpeedSlowDownFactor { get { return speedSlowDownFactor / 100f; } }
	}
}
