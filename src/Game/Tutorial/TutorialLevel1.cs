/*
 * Runs a scripted onion-soup tutorial as a numbered step machine. Init locks the game controller
 * and replaces its orders with one onion soup order. It also hides the timer and settings button,
 * picks the starting player and collects the scene's saucepans. Action shows the chef's message
 * and places or removes the arrow for the current step. Update polls players, modules, saucepans
 * and plates every frame, moving Step forward when a goal is met or back when it is undone. Step
 * -1 is a detour to empty a saucepan that returns to lastStep; a successful order jumps to step 9,
 * and step 10 unlocks the game and saves completion.
 */
using DG.Tweening;
using Game.Objects;
using Game.Player;
using Game.UI.Orders;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Dordevel;

namespace Game.Tutorial
{
	public class TutorialLevel1 : TutorialController
	{
		[SerializeField] private Transform arrow;
		[SerializeField] private RectTransform arrowUI;
		private GameController gameController;
		private Game.UI.Orders.OrdersPanel ordersPanel;
		/// <summary>
		/// The pending DelayStep coroutine, kept so Action can stop it before handling a new step
		/// and a stale timed step change can't fire after the player has already moved on.
		/// </summary>
		private Coroutine delayAction;
		private Module foodModule;
		/// <summary>
		/// Step to resume after the trash detour (step -1); set to 0 at step 0 and to 4 when onion
		/// cutting starts or a saucepan holds something other than cut onion.
		/// </summary>
		private int lastStep;
		/// <summary>
		/// Countdown in unscaled seconds; when it drops below zero FindPlates runs and it resets to
		/// 2, so the plates list is refreshed about every two seconds.
		/// </summary>
		private float platesTimer;

		private UI.TimeField timeField;
		private Player.PlayerObject[] players;
		private UI.PlayerSwitcher playerSwitcher;

		private List<Container> saucepans;
		private UI.SettingsButton settingsButton;

		public override void Init()
		{
			gameController = FindObjectOfType<GameController>();
			gameController.LockByTutor(true);
			// The tutorial keeps exactly one order: onion soup, reward 60, with Time and OrderTime
			// both 80 seconds.
			gameController.Orders.Clear();
			var order = new GameController.OrderInfo();
			order.Food = Data.FoodList.GetFood("Суп луковый");
			order.Reward = 60;
			order.Time = order.OrderTime = 80f;
			gameController.Orders.Add(order);
			gameController.OnOrderSuccess.AddListener(OrderSuccess);
			gameController.OnOrderFailed.AddListener(OrderFailed);

			ordersPanel = FindObjectOfType<Game.UI.Orders.OrdersPanel>();
			ordersPanel.Init(gameController);

			arrow.gameObject.SetActive(false);
			arrowUI.gameObject.SetActive(false);

			players = FindObjectsOfType<Player.PlayerObject>();
			modules = FindObjectsOfType<Module>();

			timeField = FindObjectOfType<UI.TimeField>();
			timeField.gameObject.SetActive(false);

			playerSwitcher = FindObjectOfType<UI.PlayerSwitcher>();
			// Assumes the scene holds at least two PlayerObject instances; players[1] is read
			// without a length check.
			// Selects the character with the higher z, so the player begins with that one and step
			// 2 asks them to switch to the other.
			playerSwitcher.Select(players[0].Character.position.z < players[1].Character.position.z ? players[1] : players[0]);
			this.playerObject = playerSwitcher.CurrentPlayer;

			// Saucepans are gathered once here; containers created after Init are not in this
			// list.
			Container[] containers = FindObjectsOfType<Container>();
			saucepans = new List<Container>();
			for (int i = 0; i < containers.Length; i++)
			{
				if (containers[i].Type == Container.Types.Saucepan)
					saucepans.Add(containers[i]);
			}

			settingsButton = FindObjectOfType<UI.SettingsButton>();
			settingsButton.gameObject.SetActive(false);
			Step = 0;
		}

		protected override void Action()
		{
			// Cancels any timed step change left by an earlier step before the new step is
			// handled.
			if (delayAction != null)
				StopCoroutine(delayAction);
			switch (step)
			{
				case 0:
					// NextStep is passed to Chief.Show as its callback.
					Chief.Show(Localizator.s("tutorial2"), -1f, Chief.Mood.Normal, true, true, NextStep);
					lastStep = 0;
					break;
				case 1:
					Chief.Show(Localizator.s("tutorial_start"), 2f);
					// The message lasts 2 seconds and DelayStep is started with 2.3, so the next
					// step comes just after the message ends.
					delayAction = StartCoroutine(DelayStep(2.3f));
					break;
				case 2:
					Chief.Show(Localizator.s("tutorial_switch"), -1f);
					playerObject = playerSwitcher.CurrentPlayer;
					// Points the arrow at whichever character is not the current player, raised 1
					// unit so it sits above the character.
					PlaceArrow(arrow, playerObject == players[0] ? players[1].Character : players[0].Character, new Vector3(0f, 1f, 0f));
					break;
				case 3:
					Chief.Show(Localizator.s("great0"), 2f);
					ReturnArrow(arrow);
					delayAction = StartCoroutine(DelayStep(2.3f));
					break;
				case 4:
					lastStep = 4;
					// Resets playerObject to the character with the higher z, whichever one the
					// player switched to.
					playerObject = players[0].Character.position.z < players[1].Character.position.z ? players[1] : players[0];
					Chief.Show(Localizator.s("tutorial_cut_onions"), -1f);
					PlaceArrow(arrow, FindNearestModule(Module.Types.FoodPlace, "Лук").ContainerPosition);
					break;
				case 5:
					// Takes the first saucepan whose foods are all cut onion; an empty saucepan
					// passes too, since the inner loop finds nothing to reject. When every
					// saucepan holds something else, lastStep becomes 4 and step -1 sends the
					// player to the trash.
					Container finishedCon = null;
					for (int i = 0; i < saucepans.Count && finishedCon == null; i++)
					{
						bool good = true;
						for (int p = 0; p < saucepans[i].Foods.Count; p++)
						{
							if (saucepans[i].Foods[p].FoodInfo.Name.Name != "Лук порезанный")
							{
								good = false;
								break;
							}
						}
						if (good)
						{
							finishedCon = saucepans[i];
						}
					}
					if (finishedCon == null)
					{
						lastStep = 4;
						Step = -1;
						break;
					}
					// A pan already holding three cut onions skips the instruction and goes
					// straight to waiting.
					if (finishedCon.FoodCount == 3)
					{
						Step = 6;
						break;
					}
					Chief.Show(Localizator.s("tutorial_put_to_pan"), -1f);
					PlaceArrow(arrow, finishedCon.transform);
					break;
				case 6:
					Chief.Show(Localizator.s("tutorial_wait"), -1f);
					ReturnArrow(arrow);
					break;
				case 7:
					// Needs a saucepan with three items, cut onion first and Progress at least 1;
					// without one the tutorial drops back to step 5.
					finishedCon = null;
					for (int i = 0; i < saucepans.Count; i++)
					{
						if (saucepans[i].FoodCount == 3 && saucepans[i].Foods[0].FoodInfo.Name.Name == "Лук порезанный" && saucepans[i].Progress >= 1f)
						{
							finishedCon = saucepans[i];
							break;
						}
					}
					if (finishedCon == null)
					{
						Step = 5;
						break;
					}
					Chief.Show(Localizator.s("tutorial_soup_done"), -1f);
					PlaceArrow(arrow, finishedCon.transform);
					break;
				case 8:
					Chief.Show(Localizator.s("tutorial_food_complete"), -1f);
					PlaceArrow(arrow, FindNearestModule(Module.Types.Tray).ContainerPosition);
					break;
				case 9:
					Chief.Show(Localizator.s("great2"), 2f);
					ReturnArrow(arrow);
					delayAction = StartCoroutine(DelayStep(2.3f));
					break;
				case 10:
					Chief.Show(Localizator.s("tutorial_your_turn"), 4f);
					// Ends the tutorial: unlocks the game, shows the timer and settings, removes
					// both arrows, saves the state flag and logs the event. TutorialComplete is
					// raised to 2 only if lower, so a higher value is never reduced.
					gameController.LockByTutor(false);
					timeField.gameObject.SetActive(true);
					settingsButton.gameObject.SetActive(true);
					ReturnArrow(arrow);
					ReturnArrow(arrowUI);
					SavePrefs.SetInt("TutorialLevel1_State", 1);
					Amplitude.Instance.logEvent("Tutorial2");
					if (PlayerInfo.PlayerStatistics.Get(PlayerInfo.PlayerStatistics.ParamType.TutorialComplete) < 2)
						PlayerInfo.PlayerStatistics.Set(PlayerInfo.PlayerStatistics.ParamType.TutorialComplete, 2);
					SavePrefs.Save();
					break;
				case -1:
					Chief.Show(Localizator.s("tutorial_trash"), -1f);
					PlaceArrow(arrow, FindNearestModule(Module.Types.Trash).ContainerPosition);
					break;
				default:
					break;
			}
		}

		private void Update()
		{
			// Unscaled time keeps the plate refresh running even when Time.timeScale is 0.
			platesTimer -= Time.unscaledDeltaTime;
			if (platesTimer < 0f)
			{
				FindPlates();
				platesTimer = 2f;
			}
			switch (step)
			{
				case 0:
				case 1:
				case 2:
					// playerObject is the switcher's player, set at Init and again at step 2; a
					// different current player means the switch was made.
					if (playerSwitcher.CurrentPlayer != playerObject)
					{
						Step = 3;
						break;
					}
					break;
				case 3:
				case 4:
					// Counts cut onions carried by any player or lying in any module's container.
					// For example, two on a board plus one in hand gives 3, which advances to step
					// 5.
					int onionsNumber = 0;
					for (int i = 0; i < players.Length; i++)
					{
						if (players[i].Container != null)
						{
							for (int p = 0; p < players[i].Container.Foods.Count; p++)
							{
								if (players[i].Container.Foods[p].FoodInfo.Name.Name == "Лук порезанный")
									onionsNumber++;
							}
						}
					}
					for (int i = 0; i < modules.Length; i++)
					{
						if (modules[i].Container != null)
						{
							for (int p = 0; p < modules[i].Container.Foods.Count; p++)
							{
								if (modules[i].Container.Foods[p].FoodInfo.Name.Name == "Лук порезанный")
									onionsNumber++;
							}
						}
					}
					if (onionsNumber >= 3)
						Step = 5;
					break;
				// Recounts the onions; fewer than three sends the player back to cutting. A
				// saucepan with three items whose first is cut onion advances to step 6.
				case 5:
					onionsNumber = 0;
					for (int i = 0; i < players.Length; i++)
					{
						if (players[i].Container != null)
						{
							for (int p = 0; p < players[i].Container.Foods.Count; p++)
							{
								if (players[i].Container.Foods[p].FoodInfo.Name.Name == "Лук порезанный")
									onionsNumber++;
							}
						}
					}
					for (int i = 0; i < modules.Length; i++)
					{
						if (modules[i].Container != null)
						{
							for (int p = 0; p < modules[i].Container.Foods.Count; p++)
							{
								if (modules[i].Container.Foods[p].FoodInfo.Name.Name == "Лук порезанный")
									onionsNumber++;
							}
						}
					}
					if (onionsNumber < 3)
					{
						Step = 4;
						break;
					}
					Container pan = null;
					for (int i = 0; i < saucepans.Count; i++)
					{
						if (saucepans[i].FoodCount == 3 && saucepans[i].Foods[0].FoodInfo.Name.Name == "Лук порезанный")
						{
							pan = saucepans[i];
							break;
						}
					}
					if (pan != null)
						Step = 6;
					break;
				// While the filled pan is still cooking, nothing changes if it already sits on a
				// cooker; this return leaves all of Update.
				case 6:
					pan = null;
					for (int i = 0; i < saucepans.Count; i++)
					{
						if (saucepans[i].FoodCount == 3 && saucepans[i].Foods[0].FoodInfo.Name.Name == "Лук порезанный")
						{
							pan = saucepans[i];
							break;
						}
					}
					if (pan != null)
					{
						if (pan.Progress < 1f)
						{
							for (int i = 0; i < modules.Length; i++)
							{
								if (modules[i].Type == Module.Types.Cooker && modules[i].Container == pan)
									return;
							}
							// Prefers an empty cooker and falls back to any cooker; both lookups
							// returning null would throw at module.ContainerPosition.
							Module module = FindNearestModule(Module.Types.Cooker, string.Empty, true);
							if (module == null)
								module = FindNearestModule(Module.Types.Cooker);
							// Placing the arrow only when its parent is not already the target
							// keeps it from being re-placed every frame.
							if (arrow.parent != module.ContainerPosition)
								PlaceArrow(arrow, module.ContainerPosition);
						}
						else
							Step = 7;
					}
					else
						Step = 5;
					break;
				case 7:
					// Soup on any plate advances to step 8. If playerObject is carrying the cooked
					// onion pan, the arrow goes to the first empty plate, or to any plate when
					// none is empty. Otherwise it marks the cooked pan, or falls back to step 6 if
					// there is none.
					bool soupOnPlate = false;
					for (int i = 0; i < plates.Count; i++)
					{
						if (plates[i] != null && plates[i].Contain("Суп луковый"))
						{
							soupOnPlate = true;
							break;
						}
					}
					if (soupOnPlate)
					{
						Step = 8;
						break;
					}
					if (playerObject.Container != null && playerObject.Container.Type == Container.Types.Saucepan && playerObject.Container.Contain("Лук порезанный") && playerObject.Container.FoodCount == 3 && playerObject.Container.Progress >= 1f)
					{
						//перетащить на тарелку
						bool found = false;
						for (int i = 0; i < plates.Count; i++)
						{
							if (plates[i] != null && plates[i].FoodCount == 0)
							{
								if (arrow.parent != plates[i].transform)
									PlaceArrow(arrow, plates[i].transform);
								found = true;
								break;
							}
						}
						if (!found)
						{
							for (int i = 0; i < plates.Count; i++)
							{
								if (plates[i] != null)
								{
									if (arrow.parent != plates[i].transform)
										PlaceArrow(arrow, plates[i].transform);
									break;
								}
							}
						}
						break;
					}
					pan = null;
					for (int i = 0; i < saucepans.Count; i++)
					{
						if (saucepans[i].FoodCount == 3 && saucepans[i].Progress >= 1f && saucepans[i].Contain("Лук порезанный"))
						{
							pan = saucepans[i];
							break;
						}
					}
					if (pan != null)
					{
						if (arrow.parent != pan.transform)
							PlaceArrow(arrow, pan.transform);
					}
					else
						Step = 6;
					break;
				case 8:
					soupOnPlate = false;
					for (int i = 0; i < plates.Count; i++)
					{
						if (plates[i] != null && plates[i].Contain("Суп луковый"))
						{
							soupOnPlate = true;
							break;
						}
					}
					// Taking the soup off every plate reverts to step 7.
					if (!soupOnPlate)
						Step = 7;
					break;
				case -1:
					// The detour ends as soon as any tracked saucepan is empty, returning to
					// lastStep.
					for (int i = 0; i < saucepans.Count; i++)
					{
						if (saucepans[i].FoodCount == 0)
						{
							Step = lastStep;
							break;
						}
					}
					break;
				default:
					break;
			}
		}

		private void OrderSuccess(GameController.OrderInfo orderInfo)
		{
			// Any successful order before step 9 jumps to 9; successes at step 9 or later are
			// ignored.
			if (step < 9)
			{
				Step = 9;
				return;
			}
		}

		private void OrderFailed(GameController.OrderInfo orderInfo)
		{
			// A failed order shows its message for 4 seconds at any step without changing the
			// step.
			Chief.Show(Localizator.s("order_time_failed"), 4f);
		}
	}
}
