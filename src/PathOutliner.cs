using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds offset outline strips around a polyline, one strip per pass, each pass offset from the
/// previous one.
/// </summary>
public class PathOutliner {

	[System.Flags]
		public enum Direction {
			Forward = 1 << 0,
			Backward = 1 << 1,

			Both = Forward | Backward
		}

	public enum Join {
		Miter,
		Bevel
	}

	private class Pass {
		public float distance;
		public Color32 color;
		public Join join;
	}

	private class Edge {
		public int origin;
		public Vector2 tangent;
		public Edge next;
		public Pass pass;
		public Edge parent;
	}

	private List<Pass> passes = new List<Pass>();
	private List<Vector2> vertexBuffer = new List<Vector2>();

	public PathOutliner() {
	}

	public void AddPass(float distance, Color32 color, Join join) {
		passes.Add(new Pass {
			distance = distance,
			color = color,
			join = join
		});
	}

	public void ClearPasses() {
		passes.Clear();
	}

	/// <summary>
	/// Does nothing with no passes or fewer than two points. Forward and Backward offset to
	/// opposite sides, since the tangent direction flips.
	/// </summary>
	public void Outline(RawVertexBuffer buffer, Vector2[] path, bool closed, Direction direction) {
		if (passes.Count == 0 || path.Length < 2) {
			return;
		}

		vertexBuffer.Clear();
		for (int i = 0; i < path.Length; i++) {
			AddVertex(path[i]);
		}

		Edge fwdStart = null, bwdStart = null;
		var paths = new List<Edge>(2 * passes.Count);
		var capacityNeeded = 0;

		if ((direction & Direction.Forward) == Direction.Forward) {
			fwdStart = CreateChain(path.Length, passes[0], closed, 1);
			Edge current = fwdStart;

			foreach (var pass in passes) {
				current = MakePass(current, pass);
				capacityNeeded += GetContourLength(current);
				paths.Add(current);
			}
		}

		if ((direction & Direction.Backward) == Direction.Backward) {
			bwdStart = CreateChain(path.Length, passes[0], closed, -1);
			Edge current = bwdStart;

			foreach (var pass in passes) {
				current = MakePass(current, pass);
				capacityNeeded += GetContourLength(current);
				paths.Add(current);
			}
		}

		// Each contour edge emits one quad, four vertices, so this reserves four per counted edge.
		buffer.ReserveMore(capacityNeeded * 4);

		foreach (Edge path_ in paths) {
			FlushContour(buffer, path_);
		}

		// Unlinks the chains so no cyclic references remain after a closed path.
		ClearContour(fwdStart);
		ClearContour(bwdStart);

		foreach (Edge path_ in paths) {
			ClearContour(path_);
		}

	}

	private void ClearContour(Edge edge) {
		// Null check.
		if (edge == null) {
			return;
		}

		// Cache and remove next edge.
		var next = edge.next;

		// Break references to linked list nodes.
		edge.next = null;
		edge.parent = null;

		// Recursively clear next edges.
		ClearContour(next);
	}

	private int AddVertex(Vector2 vertex) {
		vertexBuffer.Add(vertex);
		return vertexBuffer.Count - 1;
	}

	/// <summary>
	/// Links edges from vertex index 0 to length-1, or in reverse when step is negative. A closed
	/// chain adds an edge back to the head and forms a ring; an open one ends in an edge at the last
	/// vertex, along the one before it, whose offset gives the outline's end point.
	/// </summary>
	private Edge CreateChain(int length, Pass pass, bool closed, int step) {
		int from = step > 0 ? 0 : length - 1;
		int last = step > 0 ? length - 1 : 0;

		var head = MakeEdge(from, from + step, pass);
		var prev = head;

		from += step;

		for (; from != last; from += step) {
			var edge = MakeEdge(from, from + step, pass);
			prev.next = edge;
			prev = edge;
		}

		if (closed) {
			var edge = MakeEdge(last, head.origin, pass);
			prev.next = edge;
			edge.next = head;
		} else {
			prev.next = new Edge { origin = last, tangent = prev.tangent, pass = pass };
		}

		return head;
	}

	/// <summary>
	/// Inserts an extra edge at every clockwise turn so the offset corner is cut instead of mitred.
	/// On an open chain the walk stops at its end edge.
	/// </summary>
	private void AddBevels(Edge start) {
		var current = start;

		while (current.next.next != null) {
			var vpp = vertexBuffer[current.origin];
			var vp = vertexBuffer[current.next.origin];
			var v = vertexBuffer[current.next.next.origin];
			var ccw = vpp.x * vp.y - vp.x * vpp.y
				+ vp.x * v.y - v.x * vp.y
				+ v.x * vpp.y - vpp.x * v.y;

			// The shoelace sum of the three points is negative for a clockwise turn.
			if (ccw < 0) {
				var inserted = new Edge {
					origin = current.next.origin,
					tangent = current.tangent.normalized + current.next.tangent.normalized,
					pass = current.pass,
					next = current.next
				};

				current.next = inserted;
				current = inserted.next;
			} else {
				current = current.next;
			}

			if (current == start) {
				break;
			}
		}
	}

	private Edge MakeEdge(int from, int to, Pass pass) {
		return new Edge {
			origin = from,
			tangent = vertexBuffer[to] - vertexBuffer[from],
			pass = pass
		};
	}

	/// <summary>
	/// Creates a parallel chain offset by pass.distance along each edge's left normal. Each new
	/// vertex is moved to where the neighbouring offset lines intersect, giving mitred corners.
	/// </summary>
	private Edge MakePass(Edge start, Pass pass) {
		if (pass.join == Join.Bevel) {
			AddBevels(start);
		}

		var current = start;

		Edge prev = null;
		Edge head = null;

		while (true) {
			// Find new normal.
			var edge = new Edge();
			head = head ?? edge;
			edge.parent = current;
			var vertex = vertexBuffer[current.origin];
			var normal = new Vector2(-current.tangent.y, current.tangent.x).normalized;

			edge.origin = AddVertex(vertex + normal * pass.distance);
			edge.tangent = current.tangent;
			edge.pass = pass;
			if (prev != null) {
				prev.next = edge;
				vertexBuffer[edge.origin] = Intersect(prev, edge);
			}
			prev = edge;
			current = current.next;

			// For a closed ring the head's vertex is only fixed once the last edge exists.
			if (current == start) {
				edge.next = head;
				vertexBuffer[head.origin] = Intersect(edge, head);
			}

			if ((current == null) || (current == start)) {
				break;
			}
		}

		return head;
	}

	/// <summary>
	/// Returns one more than the number of edges, which leaves spare room in the reservation.
	/// </summary>
	private int GetContourLength(Edge start) {
		int count = 1;

		var current = start;
		while (true) {
			count += 1;
			current = current.next;

			if ((current == start) || (current == null)) {
				break;
			}
		}

		return count;
	}

	/// <summary>
	/// Emits a quad between each offset edge and its parent edge, using each edge's own pass
	/// colour. The loop stops on returning to start, or at the end edge of an open chain, which
	/// has no quad of its own.
	/// </summary>
	private void FlushContour(RawVertexBuffer buffer, Edge start) {
		var current = start;

		while (true) {
			if (current.parent != null && current.next != null) {
				buffer.Push(vertexBuffer[current.origin], current.pass.color);
				buffer.Push(vertexBuffer[current.next.origin], current.pass.color);
				buffer.Push(vertexBuffer[current.parent.next.origin], current.parent.pass.color);
				buffer.Push(vertexBuffer[current.parent.origin], current.parent.pass.color);
			}

			current = current.next;
			if ((current == start) || (current == null)) {
				break;
			}
		}
	}

	/// <summary>
	/// Solves two line equations with Cramer's rule. Parallel edges, for example two collinear
	/// segments, have no single crossing, so the second edge keeps its own offset origin.
	/// </summary>
	private Vector2 Intersect(Edge e1, Edge e2) {
		Vector2 e1p1 = vertexBuffer[e1.origin];
		var e1p2 = e1p1 + e1.tangent;

		Vector2 e2p1 = vertexBuffer[e2.origin];
		var e2p2 = e2p1 + e2.tangent;

		// a1x + b1y = c1
		var a1 = e1p2.y - e1p1.y;
		var b1 = e1p1.x - e1p2.x;
		var c1 = a1 * e1p1.x + b1 * e1p1.y;

		// a2x + b2y = c2
		var a2 = e2p2.y - e2p1.y;
		var b2 = e2p1.x - e2p2.x;
		var c2 = a2 * e2p1.x + b2 * e2p1.y;

		var d = a1 * b2 - a2 * b1;
		if (Mathf.Abs(d) < Mathf.Epsilon) {
			return e2p1;
		}

		return new Vector2((b2 * c1 - b1 * c2) / d, (a1 * c2 - a2 * c1) / d);
	}

}
