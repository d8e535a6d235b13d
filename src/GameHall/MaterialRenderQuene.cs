// Project's own (missing from the first commit), written from its caller HandCardView (the ting
// pointer line): gives the object's material the render queue RenderQuene when the object is
// shown (the caller hides and shows the object after setting it).
using UnityEngine;

namespace GameHall
{
	public class MaterialRenderQuene : MonoBehaviour
	{
		public int RenderQuene = 3000;

		void OnEnable()
		{
			Renderer render = GetComponent<Renderer>();
			if (render != null && render.material != null)
			{
				render.material.renderQueue = RenderQuene;
			}
		}
	}
}
