using UnityEngine;

namespace OBTAVEL
{
    public static class RectTransformUtils
    {
        /// <summary>
        /// Moves the pivot to the centre and shifts the position by as much, so the rect stays
        /// where it was.
        /// </summary>
        public static void CenterPivot(RectTransform rectTransform)
        {
            Vector2 center = new Vector2(0.5f, 0.5f);
            Vector2 delta = center - rectTransform.pivot;
            Vector2 size = rectTransform.rect.size;
            Vector3 scale = rectTransform.localScale;

            rectTransform.pivot = center;
            rectTransform.anchoredPosition += new Vector2(delta.x * size.x * scale.x, delta.y * size.y * scale.y);
        }
    }
}
