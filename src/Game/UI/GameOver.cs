/*
 * Shows the end-of-level results. Show works out the total score as success score plus tips minus
 * failed score and lights one star per level threshold reached. It then records player statistics
 * and an analytics event and plays a DOTween sequence that counts each value up from zero. Click
 * is two-stage: the first click completes the animations, and a later click restarts the level.
 * The counting sequence finishing also counts as that first stage.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Default;
using UnityEngine.UI;
using Dordevel;
using Default.Utils;

namespace Game.UI
{
	public class GameOver : MonoBehaviour
	{
		[SerializeField] private Text success;
		[SerializeField] private Text successValue;
		[SerializeField] private Text tipsValue;
		[SerializeField] private Text failed;
		[SerializeField] private Text failedValue;
		[SerializeField] private Text totalValue;

		private List<GameOverStar> stars;

		/// <summary>
		/// Show calls Init every time; this flag makes sure the star list is gathered from the
		/// children only once.
		/// </summary>
		private bool initialized;
		private Sequence animation;

		/// <summary>
		/// Stays 0 while the results are counting; it rises when the sequence completes or a click
		/// skips, and from 1 on Click restarts.
		/// </summary>
		private int clicked;

		public void Init()
		{
			if (initialized)
				return;
			stars = GetComponentsInChildren<GameOverStar>().ToList();
			initialized = true;
		}

		public void Show(GameController.StatsCounter statistics, Data.LevelInfo levelInfo)
		{
			gameObject.SetActive(true);
			Init();
			clicked = 0;
			// Example: success 300, tips 40, failed 60 gives a total of 280.
			int scoreTotal = statistics[GameController.StatsCounter.StatType.OrdersSuccessScore] + statistics[GameController.StatsCounter.StatType.OrdersTipsScore] - statistics[GameController.StatsCounter.StatType.OrdersFailedScore];
			int starsGain = 0;
			// Each threshold in levelInfo.Scores gets a star, lit when the total reaches it, with
			// a 0.4-second stagger per index. Example: thresholds 100, 250 and 400 with a total of
			// 280 light the first two at delays 0 and 0.4, hide the third and give starsGain 2.
			for (int i = 0; i < levelInfo.Scores.Length; ++i)
			{
				GameOverStar star = stars.GetElementOrClone(i);
				if (levelInfo.Scores[i] <= scoreTotal)
				{
					star.Show(levelInfo.Scores[i], i * 0.4f);
					starsGain++;
				}
				else
					star.Hide(levelInfo.Scores[i]);
			}

			string succ = Localizator.s("orders_delivered");
			// Capitalises the first letter of the localized label and appends the order count,
			// e.g. "x3".
			success.text = char.ToUpper(succ[0]) + succ.Substring(1) + " x" + statistics[GameController.StatsCounter.StatType.OrdersSuccess];
			successValue.text = "0";
			tipsValue.text = "0";
			string fail = Localizator.s("orders_failed");
			failed.text = char.ToUpper(fail[0]) + fail.Substring(1) + " x" + statistics[GameController.StatsCounter.StatType.OrdersFailed];
			failedValue.text = "0";
			totalValue.text = "0";

			PlayerInfo.PlayerStatistics.Add(PlayerInfo.PlayerStatistics.ParamType.GameOver, 1);
			PlayerInfo.PlayerStatistics.Add(PlayerInfo.PlayerStatistics.ParamType.StarsGainTotal, starsGain);
			PlayerInfo.PlayerStatistics.Add(PlayerInfo.PlayerStatistics.ParamType.OrdersGain, statistics[GameController.StatsCounter.StatType.OrdersGained]);
			PlayerInfo.PlayerStatistics.Add(PlayerInfo.PlayerStatistics.ParamType.OrdersSuccess, statistics[GameController.StatsCounter.StatType.OrdersSuccess]);
			PlayerInfo.PlayerStatistics.Add(PlayerInfo.PlayerStatistics.ParamType.OrdersFailed, statistics[GameController.StatsCounter.StatType.OrdersFailed]);
			PlayerInfo.PlayerStatistics.SetAmplitudeUserProperties();
			Amplitude.Instance.logEvent("GameOver",
				new Dictionary<string, object>
				{
					{ "Mode", LoadParams.Mode.ToString() },
					{ "LevelID", LoadParams.LevelID },
					{ "Stars", starsGain },
					{ "Score", scoreTotal },
					{ "Tips", statistics[GameController.StatsCounter.StatType.OrdersTipsScore] },
					{ "OrdersGain", statistics[GameController.StatsCounter.StatType.OrdersGained] },
					{ "OrdersSuccess", statistics[GameController.StatsCounter.StatType.OrdersSuccess] },
					{ "OrdersFailed", statistics[GameController.StatsCounter.StatType.OrdersFailed] }
				});

			// Kills any earlier sequence so a repeated Show doesn't run two counters on the same
			// texts.
			if (animation != null)
				animation.Kill();
			animation = DOTween.Sequence();
			animation.Append(DOVirtual.Float(0f, statistics[GameController.StatsCounter.StatType.OrdersSuccessScore], 0.5f, (t) => successValue.text = t.ToString("F0")));
			animation.Append(DOVirtual.Float(0f, statistics[GameController.StatsCounter.StatType.OrdersTipsScore], 0.5f, (t) => tipsValue.text = t.ToString("F0")));
			// The failed score counts toward its negative, so it reads as a deduction.
			animation.Append(DOVirtual.Float(0f, -statistics[GameController.StatsCounter.StatType.OrdersFailedScore], 0.5f, (t) => failedValue.text = t.ToString("F0")));
			animation.Append(DOVirtual.Float(0f, scoreTotal, 0.5f, (t) => totalValue.text = t.ToString("F0")));
			// Writes the exact integer values at the end and marks the first click stage as
			// reached.
			animation.OnComplete(() =>
			{
				successValue.text = statistics[GameController.StatsCounter.StatType.OrdersSuccessScore].ToString();
				tipsValue.text = statistics[GameController.StatsCounter.StatType.OrdersTipsScore].ToString();
				failedValue.text = (-statistics[GameController.StatsCounter.StatType.OrdersFailedScore]).ToString();
				totalValue.text = scoreTotal.ToString();
				clicked++;
			});
		}

		public void Skip()
		{
			if (animation != null)
				animation.Kill(true);
			for (int i = 0; i < stars.Count; i++)
				stars[i].Skip();
		}

		public void Hangar()
		{
			Dordevel.SoundManager.PlayClick();
			// The map opens on return to the hangar only for a level ID above 0.
			LoadParams.ShowMap = LoadParams.LevelID > 0;
			// The Hangar scene loads inside the mask's callback, and the mask is hidden after
			// that; the ad is requested right away, not after loading.
			global::Hangar.ShowFromMask.Show(() =>
			{
				LoadLevel.Show("Hangar");
				global::Hangar.ShowFromMask.Hide();
			});
			AdsShower.ShowAd();
		}

		public void Restart()
		{
			Dordevel.SoundManager.PlayClick();
			global::Hangar.ShowFromMask.Show(() =>
			{
				LoadLevel.RestartLevel();
				global::Hangar.ShowFromMask.Hide();
			});
			AdsShower.ShowAd();
		}

		public void Click()
		{
			if (clicked < 1)
			{
				Skip();
				clicked++;
			}
			else
				Restart();
		}
	}
}
