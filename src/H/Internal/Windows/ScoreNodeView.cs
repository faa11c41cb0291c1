/*
 * Writes one leaderboard row's rank, display name and score into three Text fields assigned on the
 * row's object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	/// <summary>
	/// One leaderboard row.
	/// </summary>
	public class ScoreNodeView : MonoBehaviour
	{
		/// <summary>
		/// All three must be assigned before Prepare runs.
		/// </summary>
		[SerializeField] Text rankText;
		[SerializeField] Text nameText;
		[SerializeField] Text scoreText;

		public void Prepare(int rank, string avatarUrl, string displayName, long score)
		{
			rankText.text = rank.ToString();
			nameText.text = displayName;
			scoreText.text = score.ToString();
		}
	}
}
