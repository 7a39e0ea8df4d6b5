using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

using Data;
using Default;
using Default.Utils;
using Dordevel;
using Game.Objects;
using Game.Player;
using Game.Tutorial;
using Game.UI;
using PlayerInfo;

namespace Game
{
    /// <summary>
    /// Runs a level: its clock, the orders and their rewards, the cooks' control, the tutorial
    /// and the game over.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public class OrderInfo
        {
            public FoodInfo Food;
            public int Reward;
            /// <summary>
            /// Seconds left before the order fails.
            /// </summary>
            public float Time;
            /// <summary>
            /// Seconds the order had at its start.
            /// </summary>
            public float OrderTime;
        }

        public class StatsCounter
        {
            public enum StatType
            {
                OrdersGained,
                OrdersSuccess,
                OrdersFailed,
                OrdersSuccessScore,
                OrdersTipsScore,
                OrdersFailedScore
            }

            readonly Dictionary<StatType, int> values = new Dictionary<StatType, int>();

            public int this[StatType type]
            {
                get
                {
                    int value;
                    return values.TryGetValue(type, out value) ? value : 0;
                }
                set { values[type] = value; }
            }
        }

        [SerializeField] private GameOver gameOver = null;
        [SerializeField] private PlayerSwitcher playerSwitcher = null;

        [SerializeField] private int maxOrders = 3;
        [SerializeField] private float ordersInterval = 15f;
        /// <summary>
        /// Part of the reward given as tips for an order delivered at once; less the longer it
        /// waited.
        /// </summary>
        [SerializeField] private float tipsRate = 0.4f;
        /// <summary>
        /// Part of the reward taken off the score when an order fails.
        /// </summary>
        [SerializeField] private float failRate = 0.5f;

        public readonly List<OrderInfo> Orders = new List<OrderInfo>();

        public readonly Event<OrderInfo> OnOrderCreated = new Event<OrderInfo>();
        public readonly Event<OrderInfo> OnOrderSuccess = new Event<OrderInfo>();
        public readonly Event<OrderInfo> OnOrderFailed = new Event<OrderInfo>();

        public LevelInfo LevelInfo { get; private set; }
        public float TimeLeft { get; private set; }

        public int Score
        {
            get { return stats[StatsCounter.StatType.OrdersSuccessScore] + stats[StatsCounter.StatType.OrdersTipsScore] - stats[StatsCounter.StatType.OrdersFailedScore]; }
        }

        readonly StatsCounter stats = new StatsCounter();

        PlatesModule platesModule;
        bool lockedByTutor;
        bool gameOverShown;
        float ordersTimer;

        /// <summary>
        /// While locked, the level time and the orders stand still; deliveries still count.
        /// </summary>
        public void LockByTutor(bool locked)
        {
            lockedByTutor = locked;
        }

        void Start()
        {
            Data.Initializer.Init();
            PlayerInfo.Initializer.Init();

            LevelInfo = LevelInfoList.GetLevel(LoadParams.LevelID);
            TimeLeft = LevelInfo.Time;

            // A tutorial saves its <class name>_State as 1 once done and is not shown again.
            TutorialController tutorial = FindObjectOfType<TutorialController>();
            bool tutorialRuns = tutorial && SavePrefs.GetInt(tutorial.GetType().Name + "_State", 0) != 1;

            // The first cook is the player's; in duo mode every other cook is the bot, unless
            // the tutorial runs: it has the player control every cook.
            PlayerObject[] players = FindObjectsOfType<PlayerObject>();
            ITargeting[] targetings = new ITargeting[players.Length];
            for (int i = 0; i < players.Length; i++)
            {
                if (i > 0 && LoadParams.Mode == LoadParams.ControlMode.DuoWithBot && !tutorialRuns)
                {
                    PlayerTargetingAI bot = players[i].gameObject.AddComponent<PlayerTargetingAI>();
                    bot.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("AI/BotController");
                    targetings[i] = bot;
                }
                else
                {
                    targetings[i] = players[i].gameObject.AddComponent<PlayerTargeting>();
                }
                // Each cook gets its own skin, so two cooks differ.
                players[i].Init(new PlayerData(PlayerStatistics.Name + "|" + i), targetings[i]);
            }
            playerSwitcher.Init(targetings, players);

            TrayModule[] trays = FindObjectsOfType<TrayModule>();
            for (int i = 0; i < trays.Length; i++)
                trays[i].OnFoodPlaced += OnFoodPlaced;
            platesModule = FindObjectOfType<PlatesModule>();

            FindObjectOfType<UIController>().Init(this);

            if (tutorial)
            {
                if (!tutorialRuns)
                    tutorial.gameObject.SetActive(false);
                else
                    tutorial.Init();
            }

            PlayerStatistics.Add(PlayerStatistics.ParamType.GameStart);
            LoadLevel.Hide();
        }

        void Update()
        {
            if (lockedByTutor || gameOverShown)
                return;

            TimeLeft -= Time.deltaTime;
            if (TimeLeft <= 0)
            {
                TimeLeft = 0;
                gameOverShown = true;
                // Saved first, so the statistics GameOver reports hold this level's stars.
                LevelProgress.SetProgress(LoadParams.LevelID, Score);
                gameOver.Show(stats, LevelInfo);
                return;
            }

            for (int i = Orders.Count - 1; i >= 0; i--)
            {
                OrderInfo order = Orders[i];
                order.Time -= Time.deltaTime;
                if (order.Time <= 0)
                {
                    Orders.RemoveAt(i);
                    stats[StatsCounter.StatType.OrdersFailed]++;
                    stats[StatsCounter.StatType.OrdersFailedScore] += Mathf.RoundToInt(order.Reward * failRate);
                    OnOrderFailed.Invoke(order);
                }
            }

            // With no open order a new one comes at once, else one every ordersInterval.
            ordersTimer -= Time.deltaTime;
            if (Orders.Count < maxOrders && (ordersTimer <= 0 || Orders.Count == 0))
            {
                CreateOrder();
                ordersTimer = ordersInterval;
            }
        }

        void CreateOrder()
        {
            LevelInfo.OrderInfo levelOrder = LevelInfo.Orders[Random.Range(0, LevelInfo.Orders.Length)];
            OrderInfo order = new OrderInfo();
            order.Food = FoodList.GetFood(levelOrder.Food);
            order.Reward = levelOrder.Reward;
            order.Time = order.OrderTime = levelOrder.Time;
            Orders.Add(order);
            stats[StatsCounter.StatType.OrdersGained]++;
            OnOrderCreated.Invoke(order);
        }

        /// <summary>
        /// The food fulfils the first open order for it. The delivered plate is gone either way,
        /// so the plate stack gets a new one.
        /// </summary>
        void OnFoodPlaced(FoodInfo food)
        {
            for (int i = 0; i < Orders.Count; i++)
            {
                OrderInfo order = Orders[i];
                if (order.Food.Name.Equals(food.Name))
                {
                    Orders.RemoveAt(i);
                    stats[StatsCounter.StatType.OrdersSuccess]++;
                    stats[StatsCounter.StatType.OrdersSuccessScore] += order.Reward;
                    stats[StatsCounter.StatType.OrdersTipsScore] += Mathf.RoundToInt(order.Reward * tipsRate * order.Time / order.OrderTime);
                    OnOrderSuccess.Invoke(order);
                    break;
                }
            }

            platesModule.GeneratePlate();
        }

        void OnDestroy()
        {
            // No tween outlives the level and touches its destroyed objects.
            DOTween.KillAll();
        }
    }
}
