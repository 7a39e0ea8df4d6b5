/*
 * Answers what a computer-controlled cook needs to know: its target module, where to look and
 * walk, and which module or container serves a food, recipe or module type. Init must run first;
 * it records the player, snapshots the scene's modules once, and keeps a container set current
 * through the container creation event. Every module search keeps only candidates with a use point
 * reachable over the NavMesh, optionally also reachable by the other cook. Setting TargetFood
 * precomputes the ingredient list and counts read by the ingredient queries.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;

using DG.Tweening;

using Data;
using Default.Utils;
using Game.Objects;

namespace Game.Player
{
    [RequireComponent(typeof(Animator))]
    public class PlayerTargetingAI : MonoBehaviour, ITargeting
    {

        Module target;
        public Module Target
        {
            get { return target; }
            // Assigns the value and then raises onTargetChange with it on every set, including
            // repeated or null values; the player object's listener starts interacting from this.
            set { onTargetChange.Invoke(target = value); }
        }

        readonly Event<Module> onTargetChange = new Event<Module>();
        public Event<Module> OnTargetChange()
        {
            return onTargetChange;
        }

        // point for look to
        public Vector3 LookPoint
        {
            get
            {
                // A destroyed or missing target counts as none, and the cook then looks one unit
                // straight ahead.
                return Target ? Target.transform.position : transform.position + transform.forward;
            }
        }

        // point for move to
        public Vector3 MovePoint
        {
            get
            {
                // Without a place, the current character position is returned, so the cook stays
                // put.
                return TargetPlace ? TargetPlace.position : PlayerPosition;
            }
        }
        public Transform TargetPlace { get; set; }

        public Container RecipeContainer
        {
            get
            {
                // Requires TargetFood and its Recipe. If the targeted module holds a container of
                // the same type as the recipe's best container, that container wins: for a Boil
                // recipe with a saucepan on the targeted cooker, that saucepan is used even if
                // another holds more fitting food.
                Container recipeContainer = GetContainer(TargetFood.Recipe);
                Container targetContainer = Target ? Target.Container : null;
                return (targetContainer && recipeContainer && targetContainer.Type == recipeContainer.Type) ? targetContainer : recipeContainer;
            }
        }

        public PlayerObject Player { get; private set; } = null;
        public PlayerObject OtherPlayer { get; private set; } = null;

        public GameController Game { get; private set; } = null;
        public Module[] Modules { get; private set; }
        public HashSet<Container> Containers { get; private set; }
        /// <summary>
        /// True both when nothing is held and when the held container has no food.
        /// </summary>
        public bool PlayerContainerEmpty { get { return Player.Container == null || Player.Container.FoodCount == 0; } }

        public FoodInfo TargetFood
        {
            get
            {
                return targetFood;
            }
            set
            {
                targetFood = value;

                // Counts are rebuilt from scratch on each set; ingredients [A, A, B] give A=2 and
                // B=1.
                IngredientsCount.Clear();

                if (targetFood != null && targetFood.Recipe != null && targetFood.Recipe.Ingredients != null)
                {
                    TargetIngredients = targetFood.Recipe.Ingredients;

                    for (int i = 0; i < targetFood.Recipe.Ingredients.Length; ++i)
                    {
                        FoodName foodName = targetFood.Recipe.Ingredients[i];
                        int ingredientsCount;
                        if (IngredientsCount.TryGetValue(foodName, out ingredientsCount)) IngredientsCount[foodName] = ingredientsCount + 1;
                        else IngredientsCount.Add(foodName, 1);
                    }
                }
                else
                {
                    // An empty array keeps ingredient loops such as MissingIngredient from running
                    // when there is no recipe.
                    TargetIngredients = new FoodName[0];
                }
            }
        }
        public FoodName[] TargetIngredients { get; private set; }
        public readonly Dictionary<FoodName, int> IngredientsCount = new Dictionary<FoodName, int>();

        public int GetTargetIngredientCount(FoodName ingredient)
        {
            int count;
            // Ingredients not in the recipe give 0.
            return IngredientsCount.TryGetValue(ingredient, out count) ? count : 0;
        }

        public FoodName MissingIngredient
        {
            get
            {
                // Returns the first recipe ingredient that no reachable module offers outside the
                // recipe container: no container holding only that food, no source module of it,
                // and no finished container that combines into it. Null means every ingredient is
                // available; RecipeContainer is recomputed on each pass.
                for (int i = 0; i < TargetIngredients.Length; ++i)
                {
                    FoodName ingredient = TargetIngredients[i];
                    Module module = GetModule(ingredient, out Transform usepoint, RecipeContainer, true, true);
                    if (module == null) return ingredient;
                }
                return null;
            }
        }

        public FoodInfo OrderedFood
        {
            // The food of the first order, or null when there are no orders.
            get { return Game.Orders != null && Game.Orders.Count > 0 ? Game.Orders[0].Food : null; }
        }

        Vector3 PlayerPosition { get { return Player.Character.position; } }

        FoodInfo targetFood = null;

        public void Init(PlayerObject player)
        {
            // Modules is captured only here, so modules spawned later are never searched;
            // containers stay tracked through the listener, and the set keeps a container seen by
            // both the event and the scan counted once.
            Player = player;
            Game = FindObjectOfType<GameController>();
            Modules = FindObjectsOfType<Module>();
            Containers = new HashSet<Container>();
            Container.OnInstanced.AddListener(OnContainerInstanced);
            Containers.UnionWith(FindObjectsOfType<Container>());
        }

        IEnumerator Start()
        {
            // Retries every frame until both the controller and another player exist; with no
            // second PlayerObject the coroutine keeps waiting here. With several, the last one
            // found that isn't Player is kept.
            while (Game == null || OtherPlayer == null)
            {
                if (Game == null) Game = FindObjectOfType<GameController>();
                if (OtherPlayer == null && Player)
                {
                    var players = FindObjectsOfType<PlayerObject>();
                    for (int i = 0; i < players.Length; ++i)
                    {
                        if (players[i] != Player)
                            OtherPlayer = players[i];
                    }
                }

                yield return null;
            }

            WaitForSeconds waitLong = new WaitForSeconds(1f);
            // Polls once a second while more than a second remains, then every frame, so the
            // Animator stops as soon as time reaches zero.
            while (Game.TimeLeft > 1f)
            {
                yield return waitLong;
            }
            while (Game.TimeLeft > 0f)
            {
                yield return null;
            }

            GetComponent<Animator>().enabled = false;
        }

        public void ModulesSort()
        {
            // Sorts in place from farthest to nearest. Searches that return their first match then
            // prefer far modules, while the type search, which keeps its last match, prefers near
            // ones.
            System.Array.Sort(Modules, ModuleComparison);
        }

        int ModuleComparison(Module l, Module r)
        {
            // Positive when r is farther: with l at squared distance 4 and r at 9, the result is
            // 5, so l is placed after r. Differences under 0.5 round to 0 and count as equal.
            return Mathf.RoundToInt((r.transform.position - PlayerPosition).sqrMagnitude - (l.transform.position - PlayerPosition).sqrMagnitude);
        }

        public int ModulesCount(FoodName foodName)
        {
            // Counts reachable modules whose container holds only this food with no progress yet,
            // plus reachable source modules of it; a module matching both is counted twice.
            int count = 0;
            for (int i = 0; i < Modules.Length; ++i)
            {
                Module module = Modules[i];
                if (module == null) continue;

                if (module.Container && module.Container.Contain(foodName) && module.Container.FoodCount == 1 && module.Container.Progress < Mathf.Epsilon)
                {
                    Transform usepoint = GetReachableUsePoint(module);
                    if (usepoint)
                        count++;
                }

                FoodModule foodModule = Modules[i] as FoodModule;
                if (foodModule && foodModule.FoodName.Equals(foodName))
                {
                    Transform usepoint = GetReachableUsePoint(module);
                    if (usepoint)
                        count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the first module in array order that passes every filter. The -1 enum defaults
        /// mean no filter, because those checks only apply to values of 0 or more; container asks
        /// for a module holding that exact container.
        /// </summary>
        public Module GetModule(out Transform usePoint, Container container = null, bool emptyContainer = false, bool commonReachable = false, bool withoutContainer = false, Container.Types containerType = (Container.Types)(-1), Module.Types ignoreModuleType = (Module.Types)(-1))
        {
            for (int i = 0; i < Modules.Length; ++i)
            {
                Module module = Modules[i];

                if (container && module.Container != container)
                    continue;

                if (containerType >= 0 && (module.Container == null || module.Container.Type != containerType))
                    continue;

                if (ignoreModuleType >= 0 && module.Type == ignoreModuleType)
                    continue;

                if (emptyContainer && module.Container && module.Container.FoodCount > 0)
                    continue;

                if (withoutContainer && module.Container)
                    continue;

                // The cook's own reachability is tested before reachability by the other cook;
                // when nothing matches, usePoint is cleared below.
                usePoint = GetReachableUsePoint(module);
                if (usePoint == null)
                    continue;

                if (commonReachable && !IsCommonReachableModule(module))
                    continue;

                return module;
            }

            usePoint = null;
            return null;
        }

        /// <summary>
        /// Each module can qualify in three ways, tried in order. Its container holds the food (as
        /// the only item when alone, with no progress when raw, of containerType if given). Or it
        /// is a source module of the food. Or, with afterCombine, its finished container, at
        /// Progress 1 or more, combines by the food's recipe action into that food.
        /// </summary>
        public Module GetModule(FoodName foodName, out Transform usePoint, Container exceptContainer = null, bool alone = true, bool afterCombine = false, Container.Types containerType = (Container.Types)(-1), bool raw = false, bool emptyContainer = false)
        {
            for (int i = 0; i < Modules.Length; ++i)
            {
                Module module = Modules[i];
                if (module == null) continue;

                if (exceptContainer && module.Container == exceptContainer)
                    continue;

                if (emptyContainer && module.Container && module.Container.FoodCount > 0)
                    continue;

                if (module.Container && module.Container.Contain(foodName))
                {
                    if (!alone || module.Container.FoodCount == 1)
                    {
                        if (!raw || module.Container.Progress <= 0f)
                        {
                            if (containerType < 0 || module.Container.Type == containerType)
                            {
                                usePoint = GetReachableUsePoint(module);
                                if (usePoint) return module;
                            }
                        }
                    }
                }

                FoodModule foodModule = Modules[i] as FoodModule;
                if (foodModule && foodModule.FoodName.Equals(foodName))
                {
                    usePoint = GetReachableUsePoint(module);
                    if (usePoint) return module;
                }

                if (afterCombine && module.Container)
                {
                    FoodInfo recipeFood = FoodList.GetFood(foodName);
                    if (recipeFood != null && recipeFood.Recipe != null)
                    {
                        FoodInfo food = module.Container.Progress >= 1f ? FoodCombiner.Combine(module.Container.Foods, recipeFood.Recipe.Action) : null;
                        if (food != null && food.Name.Equals(foodName))
                        {
                            usePoint = GetReachableUsePoint(module);
                            if (usePoint) return module;
                        }
                    }
                }
            }

            usePoint = null;
            return null;
        }

        /// <summary>
        /// Chooses a module for the recipe's action. For Boil or Fry, an empty-handed cook wants a
        /// cooker already holding the right pan, and a cook holding a container wants a cooker with
        /// none. Unless sutable is set, cookers whose contents fit the ingredients and hold the
        /// most are preferred; with no cooker found, the first module holding that pan is used. For
        /// Cut, a board must be empty unless sutable is set. For None with ingredients, a plates
        /// place is used, else a module with an empty plate.
        /// </summary>
        public Module GetModule(FoodInfo.RecipeInfo recipe, out Transform usePoint, bool stable = false, bool sutable = false)
        {
            usePoint = null;

            Module module = null;

            Module.Types type = Module.Types.None;
            Container.Types playerContainer = Player.Container ? Player.Container.Type : Container.Types.None;
            Container.Types requestContainer = (Container.Types)(-1);

            switch (recipe.Action)
            {
                case FoodInfo.RecipeInfo.ActionType.Boil:
                    type = Module.Types.Cooker;
                    if (playerContainer == Container.Types.None) requestContainer = Container.Types.Saucepan;
                    module = GetModule(type, out usePoint, false, requestContainer < 0, false, sutable ? null : recipe.Ingredients, requestContainer) ?? GetModule(out usePoint, containerType: Container.Types.Saucepan);
                    break;
                case FoodInfo.RecipeInfo.ActionType.Fry:
                    type = Module.Types.Cooker;
                    if (playerContainer == Container.Types.None) requestContainer = Container.Types.Fryingpan;
                    module = GetModule(type, out usePoint, false, requestContainer < 0, false, sutable ? null : recipe.Ingredients, requestContainer) ?? GetModule(out usePoint, containerType: Container.Types.Fryingpan);
                    break;
                case FoodInfo.RecipeInfo.ActionType.Cut:
                    type = Module.Types.Board;
                    module = GetModule(type, out usePoint, !sutable);
                    break;
                case FoodInfo.RecipeInfo.ActionType.None:
                    {
                        if (recipe.Ingredients != null && recipe.Ingredients.Length > 0)
                        {
                            type = Module.Types.PlatesPlace;
                            module = GetModule(Module.Types.PlatesPlace, out usePoint) ?? GetModule(out usePoint, emptyContainer: true, containerType: Container.Types.Plate);
                        }
                    }
                    break;
            }

            // With stable, a current target of the chosen type is kept over the search result;
            // usePoint still comes from the search.
            if (stable && Target && target.Type == type)
            {
                return Target;
            }
            else
            {
                return module;
            }
        }

        public Module GetModule(Module.Types type, out Transform usePoint, bool emptyContainer = false, bool withoutContainer = false, bool commonReachable = false, IList<FoodName> closeToSupset = null, Container.Types containerType = (Container.Types)(-1), Module.Types ignoreModuleType = (Module.Types)(-1))
        {
            int supset = -1;

            Transform nearestPoint = null;
            Module nearestResult = null;

            for (int i = 0; i < Modules.Length; ++i)
            {
                Module module = Modules[i];
                if (module.Type != type) continue;
                if (emptyContainer && module.Container && module.Container.FoodCount > 0) continue;
                if (withoutContainer && module.Container) continue;
                if (containerType >= 0 && (module.Container == null || module.Container.Type != containerType)) continue;
                if (ignoreModuleType >= 0 && module.Type == ignoreModuleType) continue;

                if (closeToSupset != null)
                {
                    // With closeToSupset, a candidate must hold strictly more items than the best
                    // so far and only foods from the list: cookers holding 0, 2 and 1 fitting
                    // items give 0, then 2, and the 1 is skipped.
                    int moduleSupset = module.Container == null ? 0 : module.Container.FoodCount;
                    if (moduleSupset <= supset) continue;
                    if (module.Container != null && !module.Container.IsSubsetOf(closeToSupset)) continue;
                }

                usePoint = GetReachableUsePoint(module);
                if (usePoint)
                {
                    if (!commonReachable || IsCommonReachableModule(module))
                    {
                        // Without closeToSupset every passing module overwrites the result, so the
                        // last one in array order is returned.
                        nearestPoint = usePoint;
                        nearestResult = module;
                        supset = module.Container == null ? 0 : module.Container.FoodCount;
                    }
                }
            }

            usePoint = nearestPoint;

            return nearestResult;
        }

        public bool IsCommonReachableModule(Module module)
        {
            // Tests from the other cook's character, so Start must already have found OtherPlayer.
            return GetReachableUsePoint(module, OtherPlayer.Character);
        }

        public Transform GetReachableUsePoint(Module module, Transform playerPlace = null)
        {
            // Returns the first use point with a complete NavMesh path from playerPlace, or from
            // this cook when it is null; partial or single-corner paths are rejected. Found paths
            // are drawn in blue and failures in red for half a second.
            Vector3 playerWorldSpacePosition = playerPlace ? playerPlace.position : PlayerPosition;

            NavMeshPath navmeshPath = new NavMeshPath();

            for (int i = 0; i < module.UsePoints.Length; ++i)
            {
                Transform usePoint = module.UsePoints[i];
                if (NavMesh.CalculatePath(playerWorldSpacePosition, usePoint.position, NavMesh.AllAreas, navmeshPath))
                {
                    if (navmeshPath.status == NavMeshPathStatus.PathComplete && navmeshPath.corners.Length > 1)
                    {
                        for (int j = 1; j < navmeshPath.corners.Length; ++j)
                        {
                            Debug.DrawLine(navmeshPath.corners[j - 1], navmeshPath.corners[j], Color.blue, 0.5f);
                        }
                        return usePoint;
                    }
                }

                Debug.DrawLine(playerWorldSpacePosition, usePoint.position, Color.red, 0.5f);
            }

            return null;
        }

        public Container GetContainer(FoodInfo.RecipeInfo recipe)
        {
            switch (recipe.Action)
            {
                case FoodInfo.RecipeInfo.ActionType.Boil:
                case FoodInfo.RecipeInfo.ActionType.Fry:
                    {
                        // Among all tracked pans of the action's type whose contents fit inside
                        // the ingredients, picks the one holding the most food; on a tie it keeps
                        // whichever the set enumerates first.
                        Container.Types containerType = recipe.Action == FoodInfo.RecipeInfo.ActionType.Boil ? Container.Types.Saucepan : Container.Types.Fryingpan;
                        Container supset = null;
                        foreach (Container container in Containers)
                        {
                            if (container.Type == containerType && container.IsSubsetOf(recipe.Ingredients))
                            {
                                if (supset == null || (supset.FoodCount < container.FoodCount))
                                {
                                    supset = container;
                                }
                            }
                        }
                        return supset;
                    }
                case FoodInfo.RecipeInfo.ActionType.Cut:
                    {
                        // The container on a reachable board whose container is empty or absent; a
                        // board without one gives null.
                        Module board = GetModule(Module.Types.Board, out Transform usePoint, true);
                        return board ? board.Container : null;
                    }
                case FoodInfo.RecipeInfo.ActionType.None:
                    // Assembling with no ingredients uses the held container; any other ingredient
                    // list gives null.
                    return recipe.Ingredients == null || recipe.Ingredients.Length == 0 ? Player.Container : null;
                default:
                    return null;
            }
        }

        void OnContainerInstanced(Container container, bool instanced)
        {
            // Keeps Containers in step with containers created or removed after Init.
            if (instanced) Containers.Add(container);
            else Containers.Remove(container);
        }

        void Awake()
        {
            Animator anim = GetComponent<Animator>();
            anim.updateMode = AnimatorUpdateMode.AnimatePhysics;
        }

        void OnDestroy()
        {
            // The event is reached through the type, so it outlives this object; unsubscribing
            // stops calls into a destroyed component.
            Container.OnInstanced.RemoveListener(OnContainerInstanced);
        }
    }
}
