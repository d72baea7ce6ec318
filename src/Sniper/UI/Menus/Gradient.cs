/*
 * Recolors a UI graphic's vertices along a gradient each time its mesh is rebuilt. ModifyMesh
 * first scans the vertex stream for the horizontal or vertical extent. It then maps each vertex's
 * position to a fraction of that extent shifted by Offset, samples EffectGradient there, and
 * merges the sample into the vertex's existing color through BlendColor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Sniper.UI.Menus {
	public class Gradient : BaseMeshEffect{
		[SerializeField]
		private TypeGradient _gradientType;
		[SerializeField, Range(-1F, 1F)]
		private float _offset = 0F;
		[SerializeField]
		private Blend _blendMode = Blend.Multiply;
		[SerializeField]
		private UnityEngine.Gradient _effectGradient = new UnityEngine.Gradient{ colorKeys = new GradientColorKey[]{ new GradientColorKey(  Color.black,0),  new GradientColorKey( Color.white,1) } };
	
		public override void ModifyMesh(VertexHelper helper){
			// Inactive components and empty meshes are skipped, so the reads of index 0 below
			// always find a vertex.
			if (!IsActive() || helper.currentVertCount == 0) {
				return;
			}
			List<UIVertex> _listVerts = new List<UIVertex>();
			helper.GetUIVertexStream(_listVerts);
			float _bottomY,_topY,_leftX,_rightX,x,y;
			int _count = _listVerts.Count;
			switch (GradientType) {
			case TypeGradient.Horizontal:
				_leftX = _listVerts[0].position.x;
				_rightX  = _listVerts[0].position.x;

                // Index 0 already seeds both bounds, so the scan only needs to visit the remaining
                // stream vertices.
                for ( int i = _count - 1; i >= 1; --i)
				{
                    x = _listVerts[i].position.x;
                    if (x > _rightX)
                    {
                        _rightX = x;
                    }
                    else if (x < _leftX)
                    {
                        _leftX = x;
                    }
                }
				float inverseWidth = 1 / (_rightX - _leftX);
				UIVertex uiVertex = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; i++) {
					helper.PopulateUIVertex(ref uiVertex, i);
					// Example: left 0, right 200, a vertex at x 150 and Offset 0.25 give 150 / 200
					// - 0.25 = 0.5, so the vertex takes the gradient's middle color.
					uiVertex.color = BlendColor(uiVertex.color, EffectGradient.Evaluate((uiVertex.position.x - _leftX) * inverseWidth - Offset));
					helper.SetUIVertex(uiVertex, i);
				}
				break;
			case TypeGradient.Vertical:
				_bottomY = _listVerts[0].position.y;
                _topY = _listVerts[0].position.y;

				for (int i = _count - 1; i >= 1; --i)
				{
					y = _listVerts[i].position.y;
					if (y > _topY) {
						_topY = y;
					} else if (y < _bottomY) {
						_bottomY = y;
					}
                }
				// Same mapping on the y axis: the bottom edge samples the gradient at -Offset and
				// the top edge at 1 - Offset.
				float inverseHeight = 1 / (_topY - _bottomY );
				UIVertex uiVertexx = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; i++) {
					helper.PopulateUIVertex(ref uiVertexx, i);
                    uiVertexx.color = BlendColor(uiVertexx.color, EffectGradient.Evaluate((uiVertexx.position.y - _bottomY) * inverseHeight - Offset));
                    helper.SetUIVertex(uiVertexx, i);
				}
				break;
			}

		}
		/// <summary>
		/// Add sums the channels and Multiply scales the vertex color by the sample. Any other mode
		/// returns the sample, replacing the vertex color.
		/// </summary>
		Color BlendColor(Color colorA, Color colorB){
			switch (BlendMode) {
			case Blend.Add:
				return colorA + colorB;
			case Blend.Multiply:
				return colorA * colorB;
			default:
				return colorB;
			}
		}

		public Blend BlendMode {
			get {
				return _blendMode;
			}
			set {
				_blendMode = value;
			}
		}
		public UnityEngine.Gradient EffectGradient {
			get {
				return _effectGradient;
			}
			set {
				_effectGradient = value;
			}
		}
		public TypeGradient GradientType {
			get {
				return _gradientType;
			}
			set {
				_gradientType = value;
			}
		}
		public float Offset {
			get {
				return _offset;
			}
			set {
				_offset = value;
			}
		}
	}
}
