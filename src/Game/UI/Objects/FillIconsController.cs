/*
 * Pools FillIcons widgets behind one static instance. Get and Return first find a controller in
 * the scene or instantiate the UI/ContainersInfo prefab, and initialize it. Get then hands out a
 * widget, while Return hides one and puts it back in the free list. Destroying a controller clears
 * the static reference, so the next call searches again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game.UI.Objects;
using Default.Utils;

namespace Game.UI.Objects
{
	public class FillIconsController : MonoBehaviour
	{
		private List<FillIcons> fields;
		private List<FillIcons> activeFields;
		private bool initialized;

		private static FillIconsController instance;

		public void Init()
		{
			if (initialized)
				return;
			// Every child widget starts initialized and hidden in the free list.
			fields = GetComponentsInChildren<FillIcons>().ToList();
			activeFields = new List<FillIcons>();
			for (int i = 0; i < fields.Count; i++)
			{
				fields[i].Init();
				fields[i].Hide();
			}
			initialized = true;
		}

		public FillIcons GetField()
		{
			// Takes the element at index 1 of the free list, initializes it and moves it from the
			// free list to the active list.
			FillIcons item = fields.GetElementOrClone(1);
			item.Init();
			fields.RemoveAt(1);
			activeFields.Add(item);
			return item;
		}

		public void ReturnField(FillIcons field)
		{
			// Hide also clears the widget's container, so a returned widget stops following its
			// old container.
			activeFields.Remove(field);
			fields.Add(field);
			field.Hide();
		}

		private static void CheckInstance()
		{
			if (instance != null)
				return;
			instance = FindObjectOfType<FillIconsController>();
			if (instance == null)
				instance = Instantiate(Resources.Load<Transform>("UI/ContainersInfo")).GetComponentInChildren<FillIconsController>();
			instance.Init();
		}

		public static FillIcons Get()
		{
			CheckInstance();
			return instance.GetField();
		}

		public static void Return(FillIcons field)
		{
			if (field == null)
				return;
			CheckInstance();
			instance.ReturnField(field);
		}

		void Start()
		{
			Init();
		}

		private void OnDestroy()
		{
			// Clearing the static reference keeps Get and Return from using a destroyed
			// controller; the next call finds or creates a new one.
			instance = null;
		}
	}
}
