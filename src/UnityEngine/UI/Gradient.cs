/*
 * UI vertex effect that colours a graphic with a vertical gradient. ModifyVertices first finds the
 * lowest and highest vertex y. It then gives each vertex a colour between bottomColor and topColor
 * by its relative height, optionally multiplying in that vertex's existing alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class Gradient : BaseVertexEffect
    {
        [SerializeField]
        private Color32 topColor = Color.white;
        [SerializeField]
        private Color32 bottomColor = Color.black;
        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        protected Gradient()
        {
        }

        public override void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive() || verts.Count == 0)
                return;

            var count = verts.Count;
            var bottomY = verts[0].position.y;
            var topY = verts[0].position.y;

            for (var i = 1; i < count; i++)
            {
                var y = verts[i].position.y;
                // Both bounds start at the first vertex, so one vertex can only raise the top or
                // lower the bottom.
                if (y > topY)
                    topY = y;
                else if (y < bottomY)
                    bottomY = y;
            }

            var uiElementHeight = topY - bottomY;

            for (var i = 0; i < count; i++)
            {
                UIVertex uiVertex = verts[i];
                // With bottomY 0 and topY 100, a vertex at y 25 gets the colour a quarter of the
                // way from bottomColor to topColor.
                Color32 color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
                if (m_UseGraphicAlpha)
                    color.a = (byte)((color.a * verts[i].color.a) / 255);
                uiVertex.color = color;
                verts[i] = uiVertex;
            }
        }
    }
}
