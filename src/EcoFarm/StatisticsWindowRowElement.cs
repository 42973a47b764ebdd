/*
 * Holds one statistics row, made of an icon, a label and a value text. StatisticsWindow fills it
 * through SetData and then CountText.
 */
using UnityEngine;
using com.evvidor.bigfarm.library;
using UnityEngine.UI;
using com.evvidor.bigfarm.data;

namespace EcoFarm
{
	/// <summary>
	/// Строка окна статистики
	/// </summary>
	public class StatisticsWindowRowElement : MonoBehaviour
	{
		[SerializeField]
		private Text _mainText;
		[SerializeField]
		private Text _countText;
		[SerializeField]
		private AssetIcon _icon;

		
		/// <summary>
		/// Конструктор
		/// </summary>
		public StatisticsWindowRowElement()
		{
		}
		
		/// <summary>
		/// Установка нового значения
		/// </summary>
		/// <param name="libraryItem">Элемент библиотеки.</param>
		public void SetData(LibraryItem libraryItem, string Text)
		{			
			// Both overloads centre the icon's pivot before loading, so a pooled row looks the
			// same whichever overload last filled it.
			_icon.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			_icon.Load(libraryItem);
			_mainText.text = Text;			
		}

		public void SetData(Sprite sprite, string Text)
		{			
			_icon.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);			
			_icon.Load(sprite);
			_mainText.text = Text;			
		}

		/// <summary>
		/// This property is write-only; a reused row keeps its previous value text until the window
		/// sets it again.
		/// </summary>
		public string CountText
		{
			set { this._countText.text = value; }
		}

	}
}
