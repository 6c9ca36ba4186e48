using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI graphic that draws a ring sector between radius and radius+width, starting at startAngle
/// and spanning angle degrees, as one quad per step. Raycast reports a hit only inside that ring
/// and that angle range, after which subclasses can refine the result in OnRaycast. UpdateGeometry
/// fills a RawVertexBuffer. It then hands a Mesh to every IMeshModifier on the object, or passes
/// the raw vertices straight to the renderer if there are none.
/// </summary>
public class Sector : MaskableGraphic {

	[Range(0, 360)]
	public float startAngle;
	public bool interactble = true;
	public float radius = 100.0f;
	public float width = 50.0f;
	[Range(0, 360)]
	public float angle = 180.0f;
	public int resolution = 50;
	public float trailing = 1.0f;

	public bool fill = true;

	public bool stroke;
	public float strokeWidth = 1.0f;
	public Color strokeColor = Color.white;
	public Vector2 centerOffset = Vector2.zero;
	public float strokeBlur = 0.3f;

	public override bool Raycast(Vector2 sp, Camera eventCamera) {
		if (!interactble) {
			return false;
		}

		Vector2 local;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, eventCamera, out local);

		// Distance check.
		var distance = local.magnitude;
		// Hits only between the inner and outer edge, both edges included.
		if ((distance < radius) || (distance > (radius + width))) {
			return false;
		}

		// Angle check: the signed angle less startAngle may fall to -540, so 720 keeps the remainder
		// positive.
		var pointerAngle = (720f + Mathf.Sign(local.y) * Vector2.Angle(Vector2.right, local) - startAngle) % 360f;
		// Example with startAngle 90 and a point straight below the centre: -90 gives
		// (720-90-90)%360 = 180, which is a hit when angle is 180.
		if ((pointerAngle < 0f) || (pointerAngle > angle)) {
			return false;
		}

		return OnRaycast(distance, pointerAngle);
	}

	protected virtual bool OnRaycast(float distance, float pointerAngle) {
		return true;
	}

	protected override void UpdateGeometry() {
		RectTransform rt = rectTransform;

		// A negative width or height leaves the previous geometry in place.
		if ((rt == null) || (rt.rect.width < 0) || (rt.rect.height < 0)) {
			return;
		}

		var vbo = new RawVertexBuffer();
		FillVertexBuffer(vbo);

		var meshModifiers = GetComponents<IMeshModifier>();
		var meshCount = meshModifiers.Length;

		if (meshCount > 0) {
			var mesh = vbo.ToMesh();
			for (int i = 0; i < meshCount; i++) {
				meshModifiers[i].ModifyMesh(mesh);
			}
			canvasRenderer.SetMesh(mesh);
		} else {
			// Passes only size, so no reserved tail is drawn.
			canvasRenderer.SetVertices(vbo.vertices, vbo.size);
		}
	}

	private void FillVertexBuffer(RawVertexBuffer vbo) {
		// Example: resolution 50 gives 7.2 degrees. An angle of 100 gives ceil(13.9) = 14 steps of
		// about 7.14 degrees, so the last step ends exactly at angle.
		var angleStep = 360.0f / resolution;

		var steps = Mathf.CeilToInt(angle / angleStep);
		var angleStepStroke = angle / steps;

		// Prepare vertices.
		var strokePath = new Vector2[steps * 2 + 2];

		// The inner arc fills the front of strokePath in angle order and the outer arc fills the
		// back in reverse, so indexes i and Length-1-i share an angle.
		for (int i = 0; i <= steps; i++) {
			var sAngle = i * angleStepStroke * Mathf.Deg2Rad + startAngle * Mathf.Deg2Rad;
			var pos = new Vector2(Mathf.Cos(sAngle), Mathf.Sin(sAngle));

			strokePath[i] = pos * radius + centerOffset;
			strokePath[strokePath.Length - 1 - i] = pos * (radius + width) + centerOffset;
		}

		// Fill vertices.
		if (fill) {
			// Four vertices per quad and one quad per step.
			vbo.ReserveMore(steps * 4);
			FillColor(vbo, strokePath, steps);
		}
	}

	protected virtual void FillColor(RawVertexBuffer vbo, Vector2[] strokePath, int stepsCount) {
		// Each quad runs from inner i to inner i+1, then outer i+1 and outer i, as one loop around
		// the step.
		for (int i = 0; i < stepsCount; i++) {
			vbo.Push(strokePath[i + 0], color);
			vbo.Push(strokePath[i + 1], color);
			vbo.Push(strokePath[strokePath.Length - i - 2], color);
			vbo.Push(strokePath[strokePath.Length - i - 1], color);
		}
	}
}
