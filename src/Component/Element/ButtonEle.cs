/*
 * Turns a child UI sprite into a press button. Initialize creates the sprite, wires its press,
 * drag-out and release events to the handlers here, and picks the click sound. Pressing swaps in
 * the press sprite, shrinks the sprite and plays the sound; dragging out or releasing restores it.
 * A release after a drag-out is ignored until the next press, and each handler passes the root
 * GameObject to its matching callback, if set.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using System;

namespace Assets.Scripts.Component.Element
{
	public class ButtonEle : MonoBehaviour
	{
		public bool _autoEffect;

		private GameObject _buttonGo;
		public UI2DSprite _backSprite;
		private Sprite _sprite;
		private Sprite _pressSprite;
		private string _pressSound;
		//是否播放声音
		public bool IsPlaySound = true;

		public Action<GameObject> OnPress;
		public Action<GameObject> OnDragOut;
		public bool OnReleaseCancel;
		public Action<GameObject> OnRelease;
		/// <summary>
		/// The setter also shows the sprite at once, so Initialize must have run. PressSprite is
		/// only stored and takes effect on the next press.
		/// </summary>
		public Sprite Sprite
		{
			get{ return _sprite;} 
			set{ 
				_sprite = value; 
				_backSprite.sprite2D = _sprite;

			}
		}

		public Sprite PressSprite
		{
			get{ return _pressSprite;}
			set{ _pressSprite = value; }
		}

		public void Initialize(int depth, Vector2 pos, Sprite sprite, Sprite pressSprite = null, string pressSound = null, bool autoEffect = true)
		{
			gameObject.transform.localPosition = pos;
			_autoEffect = autoEffect;
			_sprite = sprite;
			_pressSprite = pressSprite;
			_backSprite = gameObject.AddUISprite("_buttonGo", sprite, depth, new Vector3(0, 0, 0)).AddPressDragOutReleaseTrigger<UI2DSprite>(new EventDelegate(OnPressed), new EventDelegate(OnDragOuted), new EventDelegate(OnReleased));
			_buttonGo = _backSprite.gameObject;
			_backSprite.sprite2D = sprite;
			// A null or empty pressSound falls back to the "button_click" clip key.
			if (string.IsNullOrEmpty(pressSound))
			{
				_pressSound = "button_click";
			} else
			{
				_pressSound = pressSound;
			}

            
		}

		private void OnPressed()
		{
			// A disabled component ignores all three events.
			if (!enabled)
				return;
			if (_pressSprite != null)
			{
				_backSprite.sprite2D = _pressSprite;
			}
			if (_autoEffect)
			{
				// The shrink applies to the child sprite only; the root object keeps its scale.
				_buttonGo.transform.localScale = new Vector3(0.86f, 0.86f, 0.86f);
			}
			if (CommonSetting.Instance.IsSound&&IsPlaySound)
			{
				AudioSource.PlayClipAtPoint(Res.AudioClips[_pressSound], transform.position);
			}
			OnReleaseCancel = false;
			if (OnPress!=null)
				OnPress(gameObject);
		}

		private void OnDragOuted()
		{
			if (!enabled)
				return;
			if (_sprite != null)
			{
				_backSprite.sprite2D = _sprite;
			}
			if (_autoEffect)
			{
				_buttonGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
			OnReleaseCancel = true;
			if (OnDragOut != null)
				OnDragOut(gameObject);
		}

		private void OnReleased()
		{
			if (!enabled)
				return;
			// Set by a drag-out and cleared only by the next press.
			if (OnReleaseCancel)
				return;
			if (_sprite != null)
			{
				_backSprite.sprite2D = _sprite;
			}
			if (_autoEffect)
			{
				_buttonGo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}

			if (OnRelease!=null)
				OnRelease(gameObject);
		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
