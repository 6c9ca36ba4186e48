/*
 * Draws a level flag: it shows the phase number and tints the centre and nine sector parts in one
 * color.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFlag : MonoBehaviour {

	public int numPhase;
	public int needStars;
	public Color color;

	public Sector center;

	public Sector one_1;
	public Sector one_2;
	public Sector one_3;

	public Sector two_1;
	public Sector two_2;
	public Sector two_3;

	public Sector three_1;
	public Sector three_2;
	public Sector three_3;

	public Text text;

	// Use this for initialization
	void Start () {
		text.text = numPhase.ToString();
		SetColor(color);
	}

	private Color CreateColor(Color value, float alpha){
		return new Color(value.r, value.g, value.b, alpha);
	}

	/// <summary>
	/// Replaces only the RGB of each part and keeps that part's own alpha. A part set to alpha 0.3,
	/// for example, stays 0.3 after a color change, so the sector's transparency pattern survives
	/// recoloring.
	/// </summary>
	public void SetColor(Color value){
		color = value;
		center.color = CreateColor(color, center.color.a);

		one_1.color = CreateColor(color, one_1.color.a);
		one_2.color = CreateColor(color, one_2.color.a);
		one_3.color = CreateColor(color, one_3.color.a);

		two_1.color = CreateColor(color, two_1.color.a);
		two_2.color = CreateColor(color, two_2.color.a);
		two_3.color = CreateColor(color, two_3.color.a);

		three_1.color = CreateColor(color, three_1.color.a);
		three_2.color = CreateColor(color, three_2.color.a);
		three_3.color = CreateColor(color, three_3.color.a);
	}
}
