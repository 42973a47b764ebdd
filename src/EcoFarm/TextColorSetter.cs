using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
	public class TextColorSetter
	{
		/// <summary>
		/// Устанавливает цвет текста в зависимости от необходимого количества.
		/// </summary>
		/// <param name="text">Текстовый компонент.</param>
		/// <param name="have">Количество, имеющееся в наличии.</param>
		/// <param name="required">Необходимое количество.</param>
		public static void SetRequiredCount(Text text, int have, int required)
		{
			// The text turns amber only when there is less than required. Having exactly the
			// required amount shows white.
			text.color = (have < required) ? new Color(1, 0.8f, 0) : Color.white;
			// The count is shown as "have/required", for example "3/5".
			text.text = string.Format("{0}/{1}", have, required);
		}
	}
}
