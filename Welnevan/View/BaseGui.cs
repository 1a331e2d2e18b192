/*
 * Gives every view one root GameObject, path lookups relative to it, and a single click gate. Each
 * button wired through addOnClickEvent gets a wrapper that drops clicks while buttonsEnabled is
 * false, and otherwise plays the click sound and runs the action. The wired buttons are recorded
 * so that Destroy, through RemoveListeners, can strip them all before destroying the root.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	/// <summary>
	/// Base of the popups, views and their elements: holds the GameObject made from the prefab,
	/// finds its children by name or path, and wires the buttons. A click plays the button sound
	/// and runs the action, unless the buttons are disabled (while a popup animates in or out).
	/// </summary>
	public abstract class BaseGui
	{
		/// <summary>
		/// Subclasses must assign this before any lookup or addOnClickEvent, since all paths
		/// resolve from it.
		/// </summary>
		protected GameObject go;

		private readonly IAudioService audioService;
		private readonly List<Button> buttons = new List<Button>();
		/// <summary>
		/// Gates clicks without touching Button.interactable: clicks still arrive but are dropped.
		/// </summary>
		private bool buttonsEnabled = true;

		protected BaseGui(IAudioService audioService)
		{
			this.audioService = audioService;
		}

		public GameObject GO
		{
			get { return go; }
		}

		public virtual void UpdateAnimator()
		{
			if (go == null)
			{
				return;
			}

			var animator = go.GetComponent<Animator>();
			if (animator != null)
			{
				// A zero-delta update applies the animator's current state without advancing time.
				animator.Update(0f);
			}
		}

		public virtual void Destroy()
		{
			RemoveListeners();
			if (go != null)
			{
				UnityEngine.Object.Destroy(go);
			}
		}

		protected Transform getChild(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return go.transform;
			}

			// Transform.Find returns null for an unknown path, so the getters below need the path
			// to exist.
			return go.transform.Find(path);
		}

		protected TextMeshProUGUI getTextField(string path)
		{
			return getChild(path).GetComponent<TextMeshProUGUI>();
		}

		protected Image getPlaceholder(string path)
		{
			return getChild(path).GetComponent<Image>();
		}

		protected void addChildToChild(string path, GameObject child)
		{
			child.transform.SetParent(getChild(path), false);
		}

		protected void addOnClickEvent(Action action)
		{
			AddListener(go.GetComponent<Button>(), action);
		}

		protected void addOnClickEvent(string path, Action action)
		{
			AddListener(getChild(path).GetComponent<Button>(), action);
		}

		protected void InvokeClick(string path)
		{
			var button = getChild(path).GetComponent<Button>();
			// The invoked listeners are the wrapped ones, so Back-style calls also obey the
			// buttonsEnabled gate.
			if (button != null && button.IsInteractable())
			{
				button.onClick.Invoke();
			}
		}

		protected virtual void enableButtons()
		{
			buttonsEnabled = true;
		}

		protected virtual void disableButtons()
		{
			buttonsEnabled = false;
		}

		protected void RemoveListeners()
		{
			for (int i = 0; i < buttons.Count; i++)
			{
				if (buttons[i] != null)
				{
					buttons[i].onClick.RemoveAllListeners();
				}
			}
			buttons.Clear();
		}

		protected void RemoveListeners(string path)
		{
			var button = getChild(path).GetComponent<Button>();
			if (button != null)
			{
				button.onClick.RemoveAllListeners();
				// Dropping it from the list keeps the later RemoveListeners() from touching it
				// again.
				buttons.Remove(button);
			}
		}

		private void AddListener(Button button, Action action)
		{
			// Keeps each button listed once, although each call still adds another listener.
			if (!buttons.Contains(button))
			{
				buttons.Add(button);
			}

			button.onClick.AddListener(() => OnButtonClicked(action));
		}

		private void OnButtonClicked(Action action)
		{
			if (!buttonsEnabled)
			{
				return;
			}

			if (audioService != null)
			{
				audioService.Play(AudioList.click);
			}

			action();
		}
	}
}
