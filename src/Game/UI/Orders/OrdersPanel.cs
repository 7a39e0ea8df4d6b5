/*
 * Lays order cards out in a row, left to right in creation order. It subscribes once to the
 * GameController's created, success and failed events. A new order gets a free or cloned card
 * placed after the active ones. A finished order's card is hidden, and the remaining cards slide
 * left to close the gap. Calling Init again hides every card and rebuilds the row from the
 * controller's current orders.
 */
using Default.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.UI.Orders
{
    public class OrdersPanel : MonoBehaviour
    {
        [SerializeField]
        private List<OrderField> orderFields;

        [SerializeField]
        private float fieldsInterval;

        private bool initialized;

        public void Init(GameController gameController)
        {
            if (!initialized)
            {
                gameController.OnOrderCreated.AddListener(ShowOrder);
                gameController.OnOrderSuccess.AddListener(ShowOrderSuccess);
                gameController.OnOrderFailed.AddListener(ShowOrderFail);

                //Get field object
                if (orderFields == null)
                    orderFields = GetComponentsInChildren<OrderField>().ToList();

                initialized = true;
            }

            // Runs on every Init, so stale cards are cleared before the current orders are shown.
            for (int i = 0; i < orderFields.Count; i++)
            {
                orderFields[i].InstantHide();
            }


            //Show current orders
            for (int i = 0; i < gameController.Orders.Count; i++)
                ShowOrder(gameController.Orders[i]);
        }

        private void ShowOrder(GameController.OrderInfo orderInfo)
        {
            // The new card goes after all active cards, one interval each: widths 100 and 120 with
            // interval 10 put it at 240.
            float position = 0;
            for (int i = 0; i < orderFields.Count; i++)
            {
                if (orderFields[i].IsActive)
                    position += orderFields[i].Width + fieldsInterval;
            }

            OrderField field = GetField();
            // A reused card moves to the end of the list, so the list keeps creation order.
            orderFields.Remove(field);
            orderFields.Add(field);
            field.Show(orderInfo, position);
        }

        private void ShowOrderSuccess(GameController.OrderInfo orderInfo)
        {
            OrderField field = GetField(orderInfo);
            if (field != null)
                field.Hide(true);

            RefreshFieldsPositions();
        }

        private void ShowOrderFail(GameController.OrderInfo orderInfo)
        {
            OrderField field = GetField(orderInfo);
            if (field != null)
                field.Hide(false);

            RefreshFieldsPositions();
        }

        /// <summary>
        /// Repacks active cards in list order. With widths 100, 120 and 90 and interval 10, the
        /// slots are 0, 110 and 240. After the middle card hides, the last card moves to 110.
        /// </summary>
        private void RefreshFieldsPositions()
        {
            float position = 0;
            for (int i = 0; i < orderFields.Count; i++)
            {
                if (orderFields[i].IsActive)
                {
                    orderFields[i].MoveToPosition(position, false);
                    position += orderFields[i].Width + fieldsInterval;
                }
            }
        }

        private OrderField GetField()
        {
            for (int i = 0; i < orderFields.Count; i++)
            {
                if (!orderFields[i].IsActive)
                    return orderFields[i];
            }

            // When no card is inactive, the card from Utils.GetElementOrClone at index Count is
            // put in the list by ShowOrder's Remove and Add if it is not already there.
            return Utils.GetElementOrClone(orderFields, orderFields.Count);
        }

        private OrderField GetField(GameController.OrderInfo orderInfo)
        {
            for (int i = 0; i < orderFields.Count; i++)
            {
                if (orderFields[i].IsActive && orderFields[i].OrderInfo == orderInfo)
                    return orderFields[i];
            }

            return null;
        }

    }
}
