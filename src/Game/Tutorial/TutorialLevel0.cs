/*
 * Runs the first-level tutorial as a numbered step machine. Init locks the game, replaces the
 * orders with one fixed order, hides the timer and settings button, and starts at step 0. Action
 * sets up each step: it shows the chef's message and points the world or UI arrow at the next
 * target, and it jumps at once to another step when the scene already matches a later or earlier
 * one. Update checks what the player holds, the modules and the plates every frame, and moves the
 * step forward or back as the player acts. Order success jumps to the closing step of each dish,
 * and step 20 unlocks play and saves completion.
 */
namespace Game.Tutorial
{
    using Game.Player;
    using Game.UI;
    using Game.UI.Orders;
    using UnityEngine;
    using UnityEngine.UI;
    using Dordevel;

    /// <summary>
    /// Steps 0 to 9 teach one dish, "Салат порезанный". Step 10 adds a second order, and steps 11
    /// to 19 teach "Салат с помидором". Step 20 ends the tutorial. Step -1 is a detour to the trash
    /// when no plate can be used; it returns to lastStep.
    /// </summary>
    public class TutorialLevel0 : TutorialController
    {
        /// <summary>
        /// World-space arrow placed over modules and plates.
        /// </summary>
        [SerializeField] private Transform arrow;
        /// <summary>
        /// Screen-space arrow, used only to point at an order field in step 1.
        /// </summary>
        [SerializeField] private RectTransform arrowUI;

        private GameController gameController;
        private OrdersPanel ordersPanel;
        /// <summary>
        /// Pending DelayStep coroutine from steps 2, 9, 10 or 19. Action stops it before setting up
        /// any step, so a delayed advance cannot fire after the step has already changed.
        /// </summary>
        private Coroutine delayAction;
        /// <summary>
        /// Module the arrow currently points at in the take and chop steps. It is reassigned on
        /// every use, so it carries nothing between steps.
        /// </summary>
        private Game.Objects.Module foodModule;
        /// <summary>
        /// Step that step -1 returns to once an empty plate is available. Steps 6 and 16 set it
        /// before the detour.
        /// </summary>
        private int lastStep;
        /// <summary>
        /// Countdown in unscaled seconds until the next FindPlates refresh. It starts at 0, so the
        /// first Update refreshes the plates at once.
        /// </summary>
        private float platesTimer;
        private TimeField timeField;
        private SettingsButton settingsButton;
        
        public override void Init()
        {
            // The game is locked here and stays locked until step 20 calls LockByTutor(false).
            gameController = FindObjectOfType<GameController>();
            gameController.LockByTutor(true);
            // Any existing orders are dropped, so the tutorial starts with exactly one known
            // order.
            gameController.Orders.Clear();
            var orderInfo = new GameController.OrderInfo();
            orderInfo.Food = Data.FoodList.GetFood("Салат порезанный");
            orderInfo.Reward = 50;
            // Time and OrderTime both get 80 seconds through the chained assignment.
            orderInfo.Time = orderInfo.OrderTime = 80f;
            gameController.Orders.Add(orderInfo);
            // OrderSuccess advances the tutorial. OrderFailed only shows a message and leaves the
            // step as it is.
            gameController.OnOrderSuccess.AddListener(this.OrderSuccess);
            gameController.OnOrderFailed.AddListener(this.OrderFailed);

            ordersPanel = FindObjectOfType<OrdersPanel>();
            // The panel is initialised after the order list is filled, so it can show the single
            // tutorial order.
            ordersPanel.Init(gameController);

            arrow.gameObject.SetActive(false);
            arrowUI.gameObject.SetActive(false);
            playerObject = FindObjectOfType<PlayerObject>();
            // Found once here. Later scans of modules never see modules created afterwards, unlike
            // plates, which Update refreshes every 2 seconds.
            modules = FindObjectsOfType<Game.Objects.Module>();

            timeField = FindObjectOfType<TimeField>();
            // The timer and settings button stay hidden until step 20 shows them again.
            timeField.gameObject.SetActive(false);
            
            settingsButton = FindObjectOfType<SettingsButton>();
            settingsButton.gameObject.SetActive(false);

            // Set last, because the step logic uses every reference found above.
            Step = 0;
        }

        protected override void Action()
        {
            // Stops the pending delayed advance, for example when an order succeeds during step
            // 9's wait and the step moves on first.
            if (delayAction != null)
            {
                StopCoroutine(delayAction);
            }

            switch (step)
            {
                case 0:
                    // Message with duration -1 that waits for the player. Closing it calls
                    // NextStep.
                    Chief.Show(Localizator.s("tutorial0"), -1f, Chief.Mood.Normal, true, true, NextStep);
                    lastStep = 0;
                    break;
                case 1:
                    // Closing this message removes the UI arrow before moving on, so it does not
                    // linger over the order field.
                    Chief.Show(Localizator.s("tutorial1"), -1f, Chief.Mood.Normal, true, true, () => { ReturnArrow(arrowUI); NextStep(); });
                    var orderFields = ordersPanel.GetComponentsInChildren<Game.UI.Orders.OrderField>();
                    // Points at the first active order field. If none is active, the UI arrow
                    // stays hidden.
                    for (int i = 0; i < orderFields.Length; i++)
                    {
                        if (orderFields[i].isActiveAndEnabled)
                        {
                            PlaceArrow(arrowUI, orderFields[i].transform, new Vector3(70f,-40f,0f));
                            break;
                        }
                    }
                    break;
                case 2:
                    Chief.Show(Localizator.s("tutorial_start"), 2f, Chief.Mood.Normal, false);
                    // 2.3 seconds is a little longer than the 2-second message, so the next step
                    // starts after the message has gone.
                    delayAction = StartCoroutine(DelayStep(2.3f));
                    break;
                case 3:
                    Chief.Show(Localizator.s("tutorial_take_lettuce"), -1f, Chief.Mood.Normal, false);
                    foodModule = null;
                    // Takes the first module holding "Салат". With no match, the arrow goes to the
                    // nearest food place that offers it. If the match is a board, the lettuce is
                    // already there, so the tutorial skips to chopping.
                    for (int i = 0; i < modules.Length; i++)
                    {
                        if (modules[i].Container != null && modules[i].Container.Contain("Салат"))
                        {
                            foodModule = modules[i];
                            break;
                        }
                    }
                    if (foodModule == null)
                    {
                        foodModule = FindNearestModule(Game.Objects.Module.Types.FoodPlace, "Салат", false);
                    }
                    else if (foodModule.Type == Game.Objects.Module.Types.Board)
                    {
                        // Jumps to step 4 and stops here, so the arrow is not placed for step 3.
                        Step = 4;
                        break;
                    }
                    PlaceArrow(arrow, foodModule.ContainerPosition);
                    break;

                case 4:
                    Chief.Show(Localizator.s("tutorial_chop"), -1f, Chief.Mood.Normal, false);
                    // Only an empty board qualifies. If there is none, the arrow falls back to the
                    // nearest food place.
                    foodModule = FindNearestModule(Game.Objects.Module.Types.Board, string.Empty, true);
                    if (foodModule == null)
                    {
                        foodModule = FindNearestModule(Game.Objects.Module.Types.FoodPlace, string.Empty, false);
                    }

                    PlaceArrow(arrow, foodModule.ContainerPosition);
                    break;
                case 5:
                    Chief.Show(Localizator.s("tutorial_take_chopped"), -1f, Chief.Mood.Normal, false);
                    var found = false;
                    // Looks for chopped lettuce on any module. If there is none, it has not been
                    // chopped yet, so the tutorial goes back to taking lettuce.
                    for (int i = 0; i < modules.Length; i++)
                    {
                        if (modules[i].Container != null && modules[i].Container.Contain("Салат порезанный"))
                        {
                            PlaceArrow(arrow, modules[i].ContainerPosition);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        Step = 3;
                        break;
                    }
                    break;
                case 6:
                    // The plate list is filled on demand if Update has not built it yet.
                    if (plates == null || plates.Count == 0)
                    {
                        FindPlates();
                    }

                    Chief.Show(Localizator.s("tutorial_put_plate"), -1f, Chief.Mood.Normal, false);
                    found = false;
                    // Null entries are removed in place, and the index steps back so the next
                    // entry is not skipped. A plate counts if it is active and either empty or
                    // already holding this dish.
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }
                        if (plates[i].gameObject.activeSelf)
                        {
                            if (plates[i].FoodCount == 0 || plates[i].Contain("Салат порезанный"))
                            {
                                PlaceArrow(arrow, plates[i].transform);
                                found = true;
                                break;
                            }
                        }
                    }
                    // With no usable plate, the player is sent to the trash in step -1. lastStep
                    // brings the tutorial back here once a plate is empty.
                    if (!found)
                    {
                        lastStep = 6;
                        Step = -1;
                        break;
                    }
                    break;
                case 7:
                    Chief.Show(Localizator.s("tutorial_food_complete"), -1f, Chief.Mood.Normal, false);
                    // Points at the active plate holding the dish. If none matches, the arrow
                    // keeps its previous position.
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }
                        if (plates[i].gameObject.activeSelf && plates[i].Contain("Салат порезанный"))
                        {
                            PlaceArrow(arrow, plates[i].transform);
                            break;
                        }
                    }
                    break;
                case 8:
                    Chief.Show(Localizator.s("tutorial_food_complete"), -1f, Chief.Mood.Normal, false);
                    // Points at the nearest tray for delivery. The result is used directly, so the
                    // scene needs a Tray module.
                    PlaceArrow(arrow, FindNearestModule(Game.Objects.Module.Types.Tray, string.Empty, false).ContainerPosition);
                    break;
                case 9:
                    Chief.Show(Localizator.s("great0"), 2f, Chief.Mood.Normal, false);
                    // The arrow is removed while the praise shows. Step 10 follows after the
                    // delay.
                    ReturnArrow(arrow);
                    delayAction = StartCoroutine(DelayStep(2.3f));
                    break;
                case 10:
                    lastStep = 10;
                    // The second order is added straight to the list. OnOrderCreated is raised by
                    // hand so its listeners learn about the order.
                    var orderInfo = new GameController.OrderInfo();
                    orderInfo.Food = Data.FoodList.GetFood("Салат с помидором");
                    orderInfo.Reward = 60;
                    orderInfo.Time = orderInfo.OrderTime = 80f;
                    gameController.Orders.Add(orderInfo);
                    gameController.OnOrderCreated.Invoke(orderInfo);
                    // One second later the tutorial moves on to step 11.
                    delayAction = StartCoroutine(DelayStep(1f));
                    break;
                case 11:
                    Chief.Show(Localizator.s("tutorial_take_lettuce"), -1f, Chief.Mood.Normal, false);
                    // If the player already holds chopped lettuce, the take and chop steps are
                    // skipped and the tutorial goes to the tomato.
                    if (playerObject.Container != null && playerObject.Container.Contain("Салат порезанный"))
                    {
                        Step = 13;
                        break;
                    }
                    foodModule = null;
                    // Unlike step 3, this loop does not stop at a match, so the last module
                    // holding "Салат" wins. The "Салат порезанный" branch is only reached for a
                    // module whose container fails the "Салат" check.
                    for (int i = 0; i < modules.Length; i++)
                    {
                        if (modules[i].Container != null && modules[i].Container.Contain("Салат"))
                        {
                            foodModule = modules[i];
                        }
                        else if (modules[i].Container != null && modules[i].Container.Contain("Салат порезанный"))
                        {
                            Step = 13;
                            // Return instead of break, because the jump to step 13 has already run
                            // and nothing after the loop should place the arrow.
                            return;
                        }
                    }
                    if (foodModule == null)
                    {
                        foodModule = FindNearestModule(Game.Objects.Module.Types.FoodPlace, "Салат", false);
                    }
                    else if (foodModule.Type == Game.Objects.Module.Types.Board)
                    {
                        Step = 12;
                        break;
                    }
                    PlaceArrow(arrow, foodModule.ContainerPosition);
                    break;

                case 12:
                    Chief.Show(Localizator.s("tutorial_chop"), -1f, Chief.Mood.Normal, false);
                    // Same board-then-food-place fallback as step 4.
                    foodModule = FindNearestModule(Game.Objects.Module.Types.Board, string.Empty, true);
                    if (foodModule == null)
                    {
                        foodModule = FindNearestModule(Game.Objects.Module.Types.FoodPlace, string.Empty, false);
                    }
                    PlaceArrow(arrow, foodModule.ContainerPosition);
                    break;
                case 13:
                    Chief.Show(Localizator.s("tutorial_take_tomato"), -1f, Chief.Mood.Normal, false);
                    // Same structure as step 11, for the tomato. A chopped tomato in the player's
                    // hands skips straight to combining.
                    if (playerObject.Container != null && playerObject.Container.Contain("Помидор порезанный"))
                    {
                        Step = 15;
                        break;
                    }
                    foodModule = null;
                    for (int i = 0; i < modules.Length; i++)
                    {
                        if (modules[i].Container != null && modules[i].Container.Contain("Помидор"))
                        {
                            foodModule = modules[i];
                        }
                        else if (modules[i].Container != null && modules[i].Container.Contain("Помидор порезанный"))
                        {
                            Step = 15;
                            return;
                        }
                    }
                    if (foodModule == null)
                    {
                        foodModule = FindNearestModule(Game.Objects.Module.Types.FoodPlace, "Помидор", false);
                    }
                    else if (foodModule.Type == Game.Objects.Module.Types.Board)
                    {
                        Step = 14;
                        break;
                    }
                    PlaceArrow(arrow, foodModule.ContainerPosition);
                    break;

                case 14:
                    Chief.Show(Localizator.s("tutorial_chop"), -1f, Chief.Mood.Normal, false);
                    // Same board-then-food-place fallback as step 4, now for chopping the tomato.
                    foodModule = FindNearestModule(Game.Objects.Module.Types.Board, string.Empty, true);
                    if (foodModule == null)
                    {
                        foodModule = FindNearestModule(Game.Objects.Module.Types.FoodPlace, string.Empty, false);
                    }
                    PlaceArrow(arrow, foodModule.ContainerPosition);
                    break;
                case 15:
                    // Before asking to combine, both chopped ingredients must exist, either held
                    // by the player or on a module. Otherwise the tutorial goes back to the
                    // missing one. Lettuce is checked first.
                    var lettuceIsChoped = playerObject.Container != null && playerObject.Container.Contain("Салат порезанный");
                    if (!lettuceIsChoped && GetModuleContains("Салат порезанный") == null)
                    {
                        Step = 11;
                        break;
                    }
                    var tomIsChoped = playerObject.Container != null && playerObject.Container.Contain("Помидор порезанный");
                    if (!tomIsChoped && GetModuleContains("Помидор порезанный") == null)
                    {
                        Step = 13;
                        break;
                    }
                    Chief.Show(Localizator.s("tutorial_put_to_lettuce"), -1f, Chief.Mood.Normal, false);

                    break;
                case 16:
                    // Same plate search as step 6, but for "Салат с помидором", with lastStep set
                    // to 16 for the trash detour.
                    if (plates == null || plates.Count == 0)
                    {
                        FindPlates();
                    }
                    found = false;
                    Chief.Show(Localizator.s("tutorial_put_plate"), -1f, Chief.Mood.Normal, false);
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }
                        if (plates[i].gameObject.activeSelf)
                        {
                            if (plates[i].FoodCount == 0 || plates[i].Contain("Салат с помидором"))
                            {
                                PlaceArrow(arrow, plates[i].transform);
                                found = true;
                                break;
                            }
                        }
                    }
                    if (!found)
                    {
                        lastStep = 16;
                        Step = -1;
                        break;
                    }
                    break;
                case 17:
                    Chief.Show(Localizator.s("tutorial_food_complete"), -1f, Chief.Mood.Normal, false);
                    // Points at the active plate holding the combined dish, as step 7 does for the
                    // first dish.
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }
                        if (plates[i].gameObject.activeSelf && plates[i].Contain("Салат с помидором"))
                        {
                            PlaceArrow(arrow, plates[i].transform);
                            break;
                        }
                    }
                    break;
                case 18:
                    Chief.Show(Localizator.s("tutorial_food_complete"), -1f, Chief.Mood.Normal, false);
                    // Delivery target for the second dish, again the nearest tray.
                    PlaceArrow(arrow, FindNearestModule(Game.Objects.Module.Types.Tray, string.Empty, false).ContainerPosition);
                    break;
                case 19:
                    Chief.Show(Localizator.s("great2"), 2f, Chief.Mood.Normal, false);
                    ReturnArrow(arrow);
                    // After this delay the tutorial reaches step 20.
                    delayAction = StartCoroutine(DelayStep(2.3f));
                    break;
                case 20:
                    Chief.Show(Localizator.s("tutorial_your_turn"), 4f, Chief.Mood.Normal, false);
                    // Hands control back to the player and shows the timer, settings button and
                    // normal UI again.
                    gameController.LockByTutor(false);
                    timeField.gameObject.SetActive(true);
                    settingsButton.gameObject.SetActive(true);
                    ReturnArrow(arrow);
                    ReturnArrow(arrowUI);
                    // Records that this tutorial is finished. The key is set to 1.
                    SavePrefs.SetInt("TutorialLevel0_State", 1, false);
                    
                    Amplitude.Instance.logEvent("Tutorial2");
                    
                    // Raises TutorialComplete to 1 only when it is lower, so a higher stored value
                    // is never lowered.
                    if (PlayerInfo.PlayerStatistics.Get(PlayerInfo.PlayerStatistics.ParamType.TutorialComplete) < 1)
                    {
                        PlayerInfo.PlayerStatistics.Set(PlayerInfo.PlayerStatistics.ParamType.TutorialComplete, 1);
                    }
                    
                    // Saves the preference and the statistic written above in one call.
                    SavePrefs.Save();
                    break;
                case -1:
                    Chief.Show(Localizator.s("tutorial_trash"), -1f, Chief.Mood.Normal, false);
                    // Points at the nearest trash so the player can empty a plate. Update leaves
                    // this step once an empty plate exists.
                    PlaceArrow(arrow, FindNearestModule(Game.Objects.Module.Types.Trash, string.Empty, false).ContainerPosition);
                    break;
            }
        }

        private void Update()
        {
            // Unscaled time, so the plate refresh keeps running even if the game's time scale is
            // changed.
            platesTimer -= Time.unscaledDeltaTime;
            if (platesTimer < 0f)
            {
                FindPlates();
                platesTimer = 2f;
            }

            // Each case checks the current world state and either stays, moves forward when the
            // player has done the task, or moves back when something the step relies on is gone.
            switch (step)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    // Picking up lettuce moves on to chopping, even during the intro steps 0 to 2.
                    if (playerObject.Container != null && playerObject.Container.Contain("Салат"))
                    {
                        Step = 4;
                    }
                    break;
                case 4:
                    var found = false;
                    var moduleIndex = 0;
                    // Chopped lettuce in hand skips straight to the plate step 7. Raw lettuce in
                    // hand means the player still has to put it on a board, so nothing changes.
                    if (playerObject.Container != null)
                    {
                        if (playerObject.Container.Contain("Салат порезанный"))
                        {
                            Step = 7;
                            break;
                        }
                        else if (playerObject.Container.Contain("Салат"))
                        {
                            break;
                        }
                    }
                    // Checks boards only. A board with chopped lettuce ends chopping (step 5).
                    // Otherwise the last board holding raw lettuce is remembered. If no board has
                    // lettuce, the tutorial returns to step 3.
                    for (int i = 0; i < modules.Length; i++)
                    {
                        if (modules[i].Type == Game.Objects.Module.Types.Board)
                        {
                            if (modules[i].Container != null)
                            {
                                if (modules[i].Container.Contain("Салат порезанный"))
                                {
                                    Step = 5;
                                    return;
                                }
                                else if (modules[i].Container.Contain("Салат"))
                                {
                                    found = true;
                                    moduleIndex = i;
                                }
                            }
                        }
                    }
                    if (!found)
                    {
                        Step = 3;
                        break;
                    }
                    // The arrow is moved only when its parent differs, so it is not placed again
                    // on every frame. The zero offset puts it right at the board's container
                    // position.
                    if (arrow.parent != modules[moduleIndex].ContainerPosition)
                    {
                        PlaceArrow(arrow, modules[moduleIndex].ContainerPosition, new Vector3());
                    }
                    break;
                case 5:
                    // Picking up the chopped lettuce moves on to the plate step.
                    if (playerObject.Container != null && playerObject.Container.Contain("Салат порезанный"))
                    {
                        Step = 6;
                        break;
                    }
                    break;
                case 6:
                    if (plates == null || plates.Count == 0)
                    {
                        FindPlates();
                    }

                    // Any plate holding chopped lettuce, active or not, moves on to step 7. The
                    // loop also drops destroyed plates.
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }

                        if (plates[i].Contain("Салат порезанный"))
                        {
                            Step = 7;
                            return;
                        }
                    }

                    // If no plate has it yet and the player no longer holds it, the player has to
                    // pick it up again (step 5).
                    if (playerObject.Container == null || !playerObject.Container.Contain("Салат порезанный"))
                    {
                        Step = 5;
                        break;
                    }
                    break;
                case 7:
                    // Holding a plate with the dish means it is ready to deliver. Holding the dish
                    // in any other container type does not count.
                    if (playerObject.Container != null && playerObject.Container.Type == Game.Objects.Container.Types.Plate && playerObject.Container.Contain("Салат порезанный"))
                    {
                        Step = 8;
                        break;
                    }
                    if (plates == null || plates.Count == 0)
                    {
                        FindPlates();
                    }
                    found = false;
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }

                        if (plates[i].Contain("Салат порезанный"))
                        {
                            found = true;
                            break;
                        }
                    }
                    // If the dish is on no plate any more, the tutorial goes back to plating.
                    if (!found)
                    {
                        Step = 6;
                        break;
                    }
                    break;
                case 8:
                    // Dropping the plate, or carrying something else, goes back to step 7.
                    if (playerObject.Container == null || playerObject.Container.Type != Game.Objects.Container.Types.Plate || !playerObject.Container.Contain("Салат порезанный"))
                    {
                        Step = 7;
                        break;
                    }
                    break;
                case 11:
                    // Mirrors step 3 for the second dish: taking lettuce moves on to chopping.
                    if (playerObject.Container != null && playerObject.Container.Contain("Салат"))
                    {
                        Step = 12;
                        break;
                    }
                    break;
                case 12:
                    found = false;
                    moduleIndex = 0;
                    // Same board scan as step 4. Holding the raw lettuce keeps the step. Chopped
                    // lettuce on a board moves on to the tomato (step 13). No lettuce on any board
                    // goes back to step 11.
                    if (playerObject.Container != null && playerObject.Container.Contain("Салат"))
                    {
                        break;
                    }
                    for (int i = 0; i < modules.Length; i++)
                    {
                        if (modules[i].Type == Game.Objects.Module.Types.Board)
                        {
                            if (modules[i].Container != null)
                            {
                                if (modules[i].Container.Contain("Салат порезанный"))
                                {
                                    Step = 13;
                                    return;
                                }
                                else if (modules[i].Container.Contain("Салат"))
                                {
                                    found = true;
                                    moduleIndex = i;
                                }
                            }
                        }
                    }
                    if (!found)
                    {
                        Step = 11;
                        break;
                    }
                    if (arrow.parent != modules[moduleIndex].ContainerPosition)
                    {
                        PlaceArrow(arrow, modules[moduleIndex].ContainerPosition, new Vector3());
                    }
                    break;
                case 13:
                    // Taking a tomato moves on to chopping it.
                    if (playerObject.Container != null && playerObject.Container.Contain("Помидор"))
                    {
                        Step = 14;
                        break;
                    }
                    break;
                case 14:
                    found = false;
                    moduleIndex = 0;
                    // Board scan for the tomato, following step 12's pattern. Chopped tomato on a
                    // board goes to step 13. No tomato on any board goes to step 11.
                    if (playerObject.Container != null && playerObject.Container.Contain("Помидор"))
                    {
                        break;
                    }
                    for (int i = 0; i < modules.Length; i++)
                    {
                        if (modules[i].Type == Game.Objects.Module.Types.Board)
                        {
                            if (modules[i].Container != null)
                            {
                                if (modules[i].Container.Contain("Помидор порезанный"))
                                {
                                    Step = 13;
                                    return;
                                }
                                else if (modules[i].Container.Contain("Помидор"))
                                {
                                    found = true;
                                    moduleIndex = i;
                                }
                            }
                        }
                    }
                    if (!found)
                    {
                        Step = 11;
                        break;
                    }
                    if (arrow.parent != modules[moduleIndex].ContainerPosition)
                    {
                        PlaceArrow(arrow, modules[moduleIndex].ContainerPosition, new Vector3());
                    }
                    break;
                case 15:
                    var lettuceIsChoped = false;
                    var tomIsChoped = false;
                    // The combined dish on any module or in the player's hands moves on to
                    // plating.
                    if (GetModuleContains("Салат с помидором") != null)
                    {
                        Step = 16;
                        break;
                    }

                    // Because of the else-if chain, at most one of the two flags is set, since the
                    // player holds one container.
                    if (playerObject.Container != null)
                    {
                        if (playerObject.Container.Contain("Салат с помидором"))
                        {
                            Step = 16;
                            break;
                        }
                        else if (playerObject.Container.Contain("Салат порезанный"))
                        {
                            lettuceIsChoped = true;
                        }
                        else if (playerObject.Container.Contain("Помидор порезанный"))
                        {
                            tomIsChoped = true;
                        }
                    }
                    var lettuceModule = GetModuleContains("Салат порезанный");
                    var tomatoModule = GetModuleContains("Помидор порезанный");
                    // A missing chopped ingredient, neither held nor on a module, sends the
                    // tutorial back to the step that makes it.
                    if (!lettuceIsChoped && lettuceModule == null)
                    {
                        Step = 11;
                        break;
                    }
                    if (!tomIsChoped && tomatoModule == null)
                    {
                        Step = 13;
                        break;
                    }

                    Transform place = null;

                    // Past the checks above, the module of the ingredient not held is non-null, so
                    // the arrow goes to where the held one should be added. With lettuce in hand,
                    // the arrow points at the tomato module.
                    if (lettuceIsChoped)
                    {
                        place = tomatoModule.ContainerPosition;
                    }
                    else if (tomIsChoped)
                    {
                        place = lettuceModule.ContainerPosition;
                    }
                    else
                    {
                        // When neither is held, the arrow picks the nearer module by squared
                        // distance to the character. Example: tomato at squared distance 9 and
                        // lettuce at 4 gives 9 > 4, so the arrow points at the lettuce. A tie
                        // points at the tomato.
                        var vec = tomatoModule.transform.position - playerObject.Character.position;
                        var fromTomatoSquareMagnitude = vec.sqrMagnitude;
                        vec = lettuceModule.transform.position - playerObject.Character.position;
                        var fromLettuceSquareMagnitude = vec.sqrMagnitude;

                        place = (fromTomatoSquareMagnitude > fromLettuceSquareMagnitude) ? lettuceModule.ContainerPosition : tomatoModule.ContainerPosition;
                    }

                    if (arrow.parent != place)
                    {
                        PlaceArrow(arrow, place);
                    }
                    break;
                case 16:
                    // If the combined dish is neither held nor on a module, it has to be made
                    // again (step 15).
                    if (playerObject.Container == null || !playerObject.Container.Contain("Салат с помидором"))
                    {
                        if (GetModuleContains("Салат с помидором") == null)
                        {
                            Step = 15;
                            break;
                        }
                    }
                    if (plates == null || plates.Count == 0)
                    {
                        FindPlates();
                    }

                    // A plate holding the combined dish moves on to step 17. The break only leaves
                    // the loop.
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }

                        if (plates[i].Contain("Салат с помидором"))
                        {
                            Step = 17;
                            break;
                        }
                    }
                    break;
                case 17:
                    // Same plate checks as step 7, for the combined dish. Holding it on a plate
                    // goes to delivery, and losing it from every plate returns to step 16.
                    if (playerObject.Container != null && playerObject.Container.Type == Game.Objects.Container.Types.Plate && playerObject.Container.Contain("Салат с помидором"))
                    {
                        Step = 18;
                        break;
                    }
                    if (plates == null || plates.Count == 0)
                    {
                        FindPlates();
                    }

                    found = false;
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }

                        if (plates[i].Contain("Салат с помидором"))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        Step = 16;
                        break;
                    }
                    break;
                case 18:
                    // As in step 8, losing the plate goes back to step 17.
                    if (playerObject.Container == null || playerObject.Container.Type != Game.Objects.Container.Types.Plate || !playerObject.Container.Contain("Салат с помидором"))
                    {
                        Step = 17;
                        break;
                    }
                    break;
                case -1:
                    if (plates == null || plates.Count == 0)
                    {
                        FindPlates();
                    }
                    found = false;
                    for (int i = 0; i < plates.Count; i++)
                    {
                        if (plates[i] == null)
                        {
                            plates.RemoveAt(i);
                            i--;
                            continue;
                        }
                        // Only an active, enabled, empty plate ends the detour. The tutorial then
                        // returns to the step saved in lastStep.
                        if (plates[i].isActiveAndEnabled && plates[i].FoodCount == 0)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        Step = lastStep;
                        break;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Returns the first module, in the order of modules, whose container holds the given food,
        /// or null if none does.
        /// </summary>
        private Game.Objects.Module GetModuleContains(string foodName)
        {
            for (int i = 0; i < modules.Length; i++)
            {
                if (modules[i].Container != null && modules[i].Container.Contain(foodName))
                {
                    return modules[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Moves to the praise step of whichever dish the current step belongs to. The check uses
        /// only the step number: up to 8 goes to 9, from 9 to 18 goes to 19, and higher steps are
        /// left alone.
        /// </summary>
        private void OrderSuccess(GameController.OrderInfo orderInfo)
        {
            if (step <= 8)
            {
                Step = 9;
            }
            else if (step <= 18)
            {
                Step = 19;
            }
        }

        /// <summary>
        /// Shows a 4-second notice. The step is not changed, so the player can go on with the
        /// current task.
        /// </summary>
        private void OrderFailed(GameController.OrderInfo orderInfo)
        {
            Chief.Show(Localizator.s("order_time_failed"), 4f, Chief.Mood.Normal, false);
        }
    }
}
