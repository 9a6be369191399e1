/*
 * Each test starts from its own copy of the tank scene: the constructor clears the engine's static
 * state and PlayerPrefs, builds the scene with tank.build and runs one frame so that every
 * behaviour has had Start. A test then sets score fields or saved values, drives frames with
 * Engine.Step or Engine.Run (0.02 s a frame, so Run(1) is 50 frames) and checks positions,
 * velocities, colours, saved values and tagged clones. The helpers share the cached behaviours, so
 * build must have run before any of them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine has one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the tank does, played in the scene that the start builds.</summary>
public class tank_tests {
	/// <summary>
	/// Set by build, so they are valid after the constructor and again after a test that resets and
	/// rebuilds the scene itself.
	/// </summary>
	score s;
	haichi h;
	k_ai1 k1;
	k_ai1 k2;

	public tank_tests() {
		// The scene is static and Find returns the first active object with the name, so without
		// this reset an earlier test's objects would be found first.
		Engine.Reset();
		build();
	}

	void build() {
		tank.build();
		s = GameObject.Find("score").GetComponent<score>();
		h = GameObject.Find("Main Camera").GetComponent<haichi>();
		k1 = GameObject.Find("k_1").GetComponent<k_ai1>();
		k2 = GameObject.Find("k_2").GetComponent<k_ai1>();
		// Awake already ran when each behaviour was added, and score.Awake reads PlayerPrefs
		// there, so saved values must be set before build; this frame runs every Start.
		Engine.Step();
	}

	/// <summary>Drops a piece of food away from the player, lets it start chasing, then puts the
	/// piece on it.</summary>
	void feed(string colour) {
		// 25 frames of swimming first; the second step lets the scene take in the new piece, and
		// moving the piece onto the player makes the meal happen on a known frame without waiting
		// for the chase.
		Engine.Run(0.5f);
		GameObject food = tank.esa(colour, new Vector3(0, 3.5f, -9.6f));
		Engine.Step();
		food.transform.position = k1.transform.position;
		Engine.Step();
	}

	/// <summary>
	/// Cosine between the forward axis and the way to the point: 1 is straight at it, 0 side on, -1
	/// away. A point equal to the position divides by zero and gives NaN, which fails every
	/// comparison.
	/// </summary>
	static float facing(Transform t, Vector3 point) {
		Vector3 way = (point - t.position) / Vector3.Distance(point, t.position);
		Vector3 forward = t.forward;
		return way.x * forward.x + way.y * forward.y + way.z * forward.z;
	}

	/// <summary>
	/// The expected values are the score's 0..100 ints divided by 100 (40 gives 0.4), so float
	/// rounding needs the tolerance.
	/// </summary>
	static void assert_colour(Color c, float r, float g, float b) {
		Assert.Equal(r, c.r, 0.001);
		Assert.Equal(g, c.g, 0.001);
		Assert.Equal(b, c.b, 0.001);
	}

	/// <summary>
	/// FindGameObjectsWithTag keeps scene order and clones are added after their template, so Last
	/// is the newest clone; with no clone yet it is the template itself.
	/// </summary>
	static GameObject newest(string tag) => GameObject.FindGameObjectsWithTag(tag).Last();

	[Fact]
	public void glider_eases_to_the_point_turning_only_at_first_and_says_end() {
		// Console output is caught so that the glider's "end" message can be checked.
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		Transform glider = GameObject.Find("glider").transform;
		Engine.Run(1);
		// A quarter of the time, eased in: an eighth of the way from (5,0,0) to (0,10,0).
		Assert.Equal(1.25, glider.position.y, 0.05);
		// At 2.1 s the glider has turned; the angles read here must still hold at 4.1 s, after the
		// 4 s move (a quarter done at 1 s) has ended.
		Engine.Run(1.1f);
		Vector3 turned = glider.rotation.eulerAngles;
		Assert.NotEqual(new Vector3(), turned);
		Engine.Run(2);
		Console.SetOut(console);
		Assert.Equal(turned, glider.rotation.eulerAngles);
		Assert.Equal(0, Vector3.Distance(glider.position, new Vector3(0, 10, 0)), 0.001);
		Assert.Contains("end", output.ToString());
	}

	[Fact]
	public void panel_shows_owned_or_free_jellyfish_and_the_tank_counts() {
		k_k_hyouji panel = GameObject.Find("kurage_dashi2").GetComponent<k_k_hyouji>();
		// build gave kurage1_1_pn 1 and left kurage3_1_pn at 0, so k_1 shows its owned object and
		// k_3 its other one; the labels come from suisou_s 2 and suisou_max 5.
		Assert.True(panel.k_1.activeSelf);
		Assert.False(panel.k_1_2.activeSelf);
		Assert.False(panel.k_3.activeSelf);
		Assert.True(panel.k_3_2.activeSelf);
		Assert.Equal("2", panel.suisou_l.text);
		Assert.Equal("5", panel.suisou_max.text);
		s.kurage3_1_pn = 1;
		// Called again after a count changes, the panel is expected to swap k_3's two objects.
		panel.g_use2();
		Assert.True(panel.k_3.activeSelf);
		Assert.False(panel.k_3_2.activeSelf);
	}

	[Fact]
	public void panel_leaves_a_negative_count_and_kurage_dashi_fills_nothing() {
		k_k_hyouji panel = GameObject.Find("kurage_dashi2").GetComponent<k_k_hyouji>();
		s.kurage1_1_pn = -1;
		s.kurage3_1_pn = 1;
		// Under this name use_h is expected to leave k_3 hidden; only g_use2 fills the panel, and
		// a count of -1 still shows k_1's owned object.
		panel.gameObject.name = "kurage_dashi";
		panel.use_h();
		Assert.False(panel.k_3.activeSelf);
		panel.g_use2();
		Assert.True(panel.k_1.activeSelf);
		Assert.False(panel.k_1_2.activeSelf);
		Assert.True(panel.k_3.activeSelf);
	}

	[Fact]
	public void player_shows_the_saved_colour_of_its_body_type_and_body_reset_restores_it() {
		// The constructor already built the scene, so it is reset again (clearing PlayerPrefs) and
		// the saved colours are set before Awake reads them in the rebuild.
		Engine.Reset();
		PlayerPrefs.SetInt("rf", 10);
		PlayerPrefs.SetInt("gf", 20);
		PlayerPrefs.SetInt("bf", 30);
		build();
		// 10, 20, 30 over 100 give 0.1, 0.2, 0.3, on mat1's colour and mat3's _TintColor.
		assert_colour(k1.mat1.GetComponent<Renderer>().material.color, 0.1f, 0.2f, 0.3f);
		assert_colour(k1.mat3.GetComponent<Renderer>().material.GetColor("_TintColor"), 0.1f, 0.2f, 0.3f);
		Assert.False(k1.mat1p.activeSelf);
		k1.body_reset();
		Assert.Equal(40, PlayerPrefs.GetInt("gf", 0));
		assert_colour(k1.mat1.GetComponent<Renderer>().material.color, 0.4f, 0.4f, 0.4f);

		// Body type 1 uses the second colour set: rf2 50 and the default 70s give 0.5, 0.7, 0.7 on
		// mat1p and half that, 0.25, 0.35, 0.35, as mat3p's tint.
		s.c_syurui = 1;
		s.rf2 = 50;
		k1.body_g();
		Assert.False(k1.mat1.activeSelf);
		assert_colour(k1.mat1p.GetComponent<Renderer>().material.color, 0.5f, 0.7f, 0.7f);
		assert_colour(k1.mat3p.GetComponent<Renderer>().material.GetColor("_TintColor"), 0.25f, 0.35f, 0.35f);
		k1.body_reset();
		Assert.Equal(70, PlayerPrefs.GetInt("rf2", 0));
		assert_colour(k1.mat1p.GetComponent<Renderer>().material.color, 0.7f, 0.7f, 0.7f);
	}

	[Fact]
	public void dropped_jellyfish_sinks_bobs_up_then_swims_forward() {
		// Expected timeline after the drop: more than 3 units down by 0.7 s, drag 2 by 0.8 s,
		// rising and still a trigger at 1.6 s, solid by 2.1 s, then slow forward swimming.
		Rigidbody body = k2.GetComponent<Rigidbody>();
		float top = k2.transform.position.y;
		k1.suisou_ire();
		k2.suisou_ire();
		Assert.Equal(k2.transform, newest("start_eff").transform.parent);
		Engine.Run(0.7f);
		Assert.True(k2.transform.position.y < top - 3);
		Engine.Run(0.1f);
		Assert.Equal(2, body.drag);
		Engine.Run(0.8f);
		Assert.True(body.velocity.y > 0);
		Assert.True(k2.GetComponent<SphereCollider>().isTrigger);
		Engine.Run(0.5f);
		Assert.False(k2.GetComponent<SphereCollider>().isTrigger);
		Engine.Run(8);
		foreach (k_ai1 k in new[] { k1, k2 }) {
			Vector3 velocity = k.GetComponent<Rigidbody>().velocity;
			// Distance from the zero vector is the speed; facing along the velocity checks it
			// swims head first.
			Assert.InRange(Vector3.Distance(velocity, new Vector3()), 0.15f, 0.8f);
			Assert.True(facing(k.transform, k.transform.position + velocity) > 0.99f);
		}
	}

	[Fact]
	public void player_with_an_empty_gauge_stays_put_after_the_drop() {
		s.manpuku_dosu = 0;
		Vector3 start = k1.transform.position;
		k1.suisou_ire();
		// Only x and z are checked; the height may still change.
		Engine.Run(10);
		Assert.Equal(start.x, k1.transform.position.x, 0.0001);
		Assert.Equal(start.z, k1.transform.position.z, 0.0001);
	}

	[Fact]
	public void touch_shows_a_heart_scores_and_swims_to_the_point_then_wanders() {
		// s_tuch is the score for one touch, so the text reads "+3".
		s.s_tuch = 3;
		Vector3 offset = new Vector3(2, 0, 0);
		Vector3 point1 = k1.transform.position + offset;
		k1.tach(point1);
		Assert.Equal(k1.eff_pos.transform.position, newest("hart_eff").transform.position);
		Assert.Equal("+3", newest("score_text").GetComponent<TextMesh>().text);
		Assert.Equal(3, s.score_point);
		// k_2 answers faster.
		Vector3 point2 = k2.transform.position + offset;
		k2.tach(point2);
		Engine.Run(3);
		float gap1 = Vector3.Distance(k1.transform.position, point1);
		Assert.InRange(gap1, 0.3f, 1);
		Assert.True(Vector3.Distance(k2.transform.position, point2) < gap1 / 4);
		Engine.Run(0.9f);
		// At 3.9 s the player is expected to be fully stopped, and moving again by 4.2 s.
		Assert.Equal(0, Vector3.Distance(k1.GetComponent<Rigidbody>().velocity, new Vector3()));
		Engine.Run(0.3f);
		Assert.True(Vector3.Distance(k1.GetComponent<Rigidbody>().velocity, new Vector3()) > 0.1f);
	}

	[Fact]
	public void touches_are_ignored_while_drifting_or_chasing() {
		// A gauge of 5 makes the player drift; the later bust_on_h of 1 makes it chase.
		s.manpuku_dosu = 5;
		Engine.Step();
		k1.tach(new Vector3());
		h.bust_on_h = 1;
		Engine.Step();
		k1.tach(new Vector3());
		Assert.Equal(0, s.score_point);
		// k_2 never chases, so it still answers.
		k2.tach(new Vector3());
		Assert.Equal(1, s.score_point);
		// Two objects: the hart_eff template plus k_2's one heart; score 1 is the default s_tuch.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("hart_eff").Length);
	}

	[Fact]
	public void chasing_player_turns_to_the_nearest_food_else_the_tank_front_and_thrusts_hard() {
		// Thrust starts 2 s into the chase; the turns are checked before.
		tank.esa("red", new Vector3(0, 200, 0));
		Engine.Run(0.5f);
		Assert.True(k1.bust_on);
		Assert.True(facing(k1.transform, new Vector3(0, 3.5f, -9.6f)) > 0.95f);
		Vector3 near = k1.transform.position + new Vector3(0, 0, 3);
		tank.esa("blue", near);
		tank.esa("green", k1.transform.position + new Vector3(0, 0, -6));
		// Run(1.46) ends just before the 2 s thrust; the piece 3 units ahead is nearer than the
		// one 6 behind.
		Engine.Run(1.46f);
		Assert.True(facing(k1.transform, near) > 0.95f);
		float fastest = 0;
		for (int i = 0; i < 50; i++) {
			Engine.Step();
			fastest = Math.Max(fastest, Vector3.Distance(k1.GetComponent<Rigidbody>().velocity, new Vector3()));
		}
		Assert.True(fastest > 7.9f);
	}

	[Fact]
	public void chasing_player_eats_the_food_and_is_fed() {
		// A meal adds 25, so 50 becomes 75; red moves the default 40s to 45, 35, 35 and scores 10.
		s.manpuku_dosu = 50;
		tank.esa("red", k1.transform.position + new Vector3(3, -2, 0));
		Assert.False(h.esa_button.activeSelf);
		while (h.bust_on_h > 0 && Time.time < 20) Engine.Step();
		Assert.Equal(0, h.bust_on_h);
		Assert.True(h.esa_button.activeSelf);
		Assert.Empty(GameObject.FindGameObjectsWithTag("esa"));
		Assert.Equal(new[] { 45, 35, 35 }, new[] { s.rf, s.gf, s.bf });
		Assert.Equal(45, PlayerPrefs.GetInt("rf", 0));
		assert_colour(k1.mat1.GetComponent<Renderer>().material.color, 0.45f, 0.35f, 0.35f);
		Assert.Equal(75, PlayerPrefs.GetInt("manpuku_dosu", 0));
		Assert.Equal("+10", newest("score_text").GetComponent<TextMesh>().text);
		Assert.Equal(10, s.score_point);
		Assert.Equal(10, PlayerPrefs.GetInt("score_point", 0));
	}

	[Theory]
	[InlineData(0, "red", 25, 55, 35)]
	[InlineData(0, "blue", 20, 55, 45)]
	[InlineData(0, "green", 20, 60, 35)]
	[InlineData(0, "yellow", 25, 60, 35)]
	[InlineData(0, "white", 20, 55, 35)]
	[InlineData(1, "red", 22, 58, 38)]
	[InlineData(1, "blue", 20, 58, 42)]
	[InlineData(1, "green", 20, 60, 38)]
	[InlineData(1, "yellow", 22, 60, 38)]
	[InlineData(1, "white", 20, 58, 38)]
	public void food_shifts_the_colour_within_the_bounds_of_the_body_type(int type, string colour, int r, int g, int b) {
		// With bounds 20..60, red on type 0 moves r 20 to 25 and g, b down by 5; blue leaves r at
		// 20, the floor, and lifts b 40 to 45. Type 1 moves by 2 instead.
		s.c_syurui = type;
		s.minf = s.minf2 = 20;
		s.maxf = s.maxf2 = 60;
		s.rf = s.rf2 = 20;
		s.gf = s.gf2 = 60;
		s.bf = s.bf2 = 40;
		feed(colour);
		// Type 1 saves under the keys with a trailing 2.
		string key = type == 0 ? "" : "2";
		Assert.Equal(new[] { r, g, b }, new[] { "rf", "gf", "bf" }.Select(c => PlayerPrefs.GetInt(c + key, 0)));
		Assert.Equal(new[] { r, g, b }, type == 0 ? new[] { s.rf, s.gf, s.bf } : new[] { s.rf2, s.gf2, s.bf2 });
	}

	[Fact]
	public void a_meal_fills_the_gauge_up_to_100_and_saves_nothing_when_full() {
		// 76 plus 25 is 101, held at 100; the second meal at a full gauge leaves the saved 7
		// alone.
		s.manpuku_dosu = 76;
		feed("red");
		Assert.Equal(100, s.manpuku_dosu);
		Assert.Equal(100, PlayerPrefs.GetInt("manpuku_dosu", 0));
		PlayerPrefs.SetInt("manpuku_dosu", 7);
		feed("red");
		Assert.Equal(100, s.manpuku_dosu);
		Assert.Equal(7, PlayerPrefs.GetInt("manpuku_dosu", 0));
	}

	[Fact]
	public void a_second_piece_is_ignored_until_the_player_touches_it_again() {
		GameObject first = tank.esa("red", new Vector3(0, 3.5f, -9.6f));
		GameObject second = tank.esa("blue", new Vector3(0, 3.5f, -9.6f));
		Engine.Run(0.6f);
		first.transform.position = second.transform.position = k1.transform.position;
		Engine.Run(0.1f);
		// Two pieces were pending; one is eaten, so one stays, and the colour shows only red's
		// shift.
		Assert.Equal(1, h.bust_on_h);
		Assert.Single(GameObject.FindGameObjectsWithTag("esa"));
		Assert.Equal(new[] { 45, 35, 35 }, new[] { s.rf, s.gf, s.bf });
	}

	[Fact]
	public void eating_moves_the_tutorial_from_5_to_6_only() {
		s.tutorial = 5;
		feed("red");
		Assert.Equal(6, s.tutorial);
		Assert.True(h.tuto10.activeSelf);
		h.tuto10.SetActive(false);
		feed("red");
		Assert.Equal(6, s.tutorial);
		Assert.False(h.tuto10.activeSelf);
	}

	[Fact]
	public void hungry_player_drifts_upside_down_rising_then_sinking_and_food_revives_it() {
		// It wanders first.
		k1.suisou_ire();
		// Five seconds of wandering, then a gauge of 5 starts the drift.
		Engine.Run(5);
		s.manpuku_dosu = 5;
		Vector3 start_at = k1.transform.position;
		float start = start_at.y;
		Engine.Run(4);
		float top = k1.transform.position.y;
		Assert.True(top > start + 0.3f);
		Engine.Run(4);
		Assert.True(k1.transform.position.y < top - 0.3f);
		// Local up pointing down means upside down; x and z staying within 0.05 show it drifts
		// only up and down.
		Assert.True((k1.transform.rotation * Vector3.up).y < -0.9f);
		Assert.True(k1.transform.forward.x < -0.9f);
		Assert.Equal(start_at.x, k1.transform.position.x, 0.05);
		Assert.Equal(start_at.z, k1.transform.position.z, 0.05);
		feed("red");
		Engine.Run(1);
		Assert.Equal(0, k1.shibou);
		// The meal lifts the gauge from 5 by 25 to 30.
		Assert.Equal(30, s.manpuku_dosu);
	}

	[Fact]
	public void ball_follows_tama_scl() {
		s.tama_scl = 2.5f;
		// One frame is enough for tama's scale to follow tama_scl.
		Engine.Step();
		Assert.Equal(new Vector3(2.5f, 2.5f, 2.5f), k1.tama.transform.localScale);
	}
}
