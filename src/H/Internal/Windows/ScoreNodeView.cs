using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
	/// <summary>One leaderboard row.</summary>
	public class ScoreNodeView : MonoBehaviour
	{
		[SerializeField] Text rankText;
		[SerializeField] Text nameText;
		[SerializeField] Text scoreText;

		/// <summary>The row's avatar address (there is no image loader; kept for display).</summary>
		public string AvatarUrl { get; private set; }

		public void Prepare(int rank, string avatarUrl, string displayName, long score)
		{
			AvatarUrl = avatarUrl;
			rankText.text = rank.ToString();
			nameText.text = displayName;
			scoreText.text = score.ToString();
		}
	}
}
