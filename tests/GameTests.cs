/*
 * Checks the game on the scene that Program.Build makes. The constructor runs afresh for each
 * test: it resets the static engine state and the cloud's score list, builds the scene and runs
 * one frame so every Start has run. Each test then drives the game as the host would, through
 * Input, SendMessage and Engine.Run. It reads back positions, animator bools, the time scale,
 * saved prefs and what OnGUI drew in the last frame. Flick and Hit are the shared steps for the
 * flick and the header.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

// One test a part of the game, each on the example's scene after its first frame.
public class GameTests {
	static UIRoot Root => UIRoot.GetRoot();
	static GameObject Find(string sName) => GameObject.Find(sName);
	static void Near(Vector3 expected, Vector3 actual, float fError=0.01f) => Assert.True(Vector3.Distance(expected, actual)<fError, expected+" != "+actual);
	/// <summary>
	/// Concatenates the texts of every TextMesh in c's tree, the object itself first and then its
	/// children depth first.
	/// </summary>
	static string Glyphs(Component c) => string.Concat(c.GetComponentsInChildren<TextMesh>().Select(t => t.text));
	static void Send(GameObject obj, string sMethod, object value) => obj.SendMessage(sMethod, value, SendMessageOptions.RequireReceiver);
	/// <summary>
	/// Presses at y 300 for one frame and then drags while still held. The mouse is left down, so a
	/// later release frame sends OnFligEnd.
	/// </summary>
	static void Flick(float fDrag) {
		Input.SetMouse(true, new Vector3(900, 300, 0));
		Engine.Run(1);
		Input.SetMouse(true, new Vector3(900, 300+fDrag, 0));
		Engine.Run(1);
	}
	// The ball leaves the hat at this upward speed; returns the force that it got.
	static float Hit(float fSpeed) {
		// Only OnCollisionExit is sent. The force is Δv·mass/fStep, the inverse of AddForce; a
		// change of 1 gives 1·0.1/0.02 = 5.
		Rigidbody ball=Find("CurBall").rigidbody;
		ball.velocity=new Vector3(0, fSpeed, 0);
		Find("hat").SendMessage("OnCollisionExit", new Collision { collider=ball.collider }, SendMessageOptions.DontRequireReceiver);
		return (ball.velocity.y-fSpeed)*ball.mass/Engine.fStep;
	}

	public GameTests() {
		// Engine.Reset does not touch BmobCloud, so its list is cleared on the next line.
		Engine.Reset();
		BmobCloud.aScores.Clear();
		Program.Build();
		Engine.Run(1);
	}

	[Fact]
	public void HudLayout() {
		// At depth 5 with a 60° view, the screen reaches 5·tan30° ≈ 2.887 up and 2.887·1920/1080 ≈
		// 5.132 to the side. The coin is expected 2 in from the left and top edges, and the bar 2
		// in from the right.
		Vector3 cam=new Vector3(0, 5, -40);
		Transform coin=Root.GetCoin().transform, score=Root.GetScore().transform, bar=Find("ForceBar(Clone)").transform;
		Near(cam+new Vector3(-3.132f, 0.887f, 5), coin.position);
		Near(coin.position+new Vector3(0.45f, 0, 0), score.position);
		Near(cam+new Vector3(3.132f, 2, 5), bar.position);
		Assert.All(new[] { coin, score, bar }, t => Assert.Same(Root.transform, t.parent));
	}

	[Fact]
	public void ScoreCounter() {
		Score score=Root.GetScore();
		Assert.Equal("+0", Glyphs(score));
		score.AddScore(20);
		score.AddScore(5);
		Engine.Run(1);
		Assert.Equal(25, score.GetGrossScore());
		Assert.Equal("+25", Glyphs(score));
		Transform[] a=score.GetComponentsInChildren<ZFUINumber>().Select(n => n.transform).ToArray();
		Near(a[0].position+new Vector3(0.8f, 0, 0), a[2].position);
		Assert.Equal(0.6f, a[2].localScale.y, 4);
		// GetChild(3) is the fourth child, after the three glyphs of "+25".
		score.CreateDataControl(7, new Color(1, 0, 0, 1));
		Transform number=score.transform.GetChild(3);
		Assert.Equal("7", number.GetComponent<TextMesh>().text);
		Assert.Equal(new Color(1, 0, 0, 1), number.renderer.material.color);
	}

	[Fact]
	public void FoodColumn() {
		Vector3 coin=Root.GetCoin().transform.position;
		// Two items share the name Milk. The third AddFood is expected to take the first slot
		// after a frame and to destroy the earlier Milk, which then reads false.
		GameObject[] a=new[] { "Milk", "Bread", "Milk" }.Select(s => new GameObject(s)).ToArray();
		foreach(GameObject food in a) food.AddComponent<BufferObj>();
		Root.AddFood(a[0]);
		Root.AddFood(a[1]);
		Near(coin-new Vector3(0, 0.59f, 0), a[0].transform.position);
		Near(coin-new Vector3(0, 1.18f, 0), a[1].transform.position);
		Root.AddFood(a[2]);
		Engine.Run(1);
		Near(coin-new Vector3(0, 0.59f, 0), a[2].transform.position);
		Assert.False(a[0]);
		Assert.Same(a[2].transform, Root.transform.FindChild("Milk"));
	}

	[Fact]
	public void ForceBar() {
		forcebar bar=Root.GetComponentInChildren<forcebar>();
		// forcebar.SetData gives 25/50 = 0.5 as the x scale. The bar is expected shown after 95
		// frames (1.9 s) and hidden by 105 (2.1 s).
		Root.ShowForceBar(25);
		Assert.Equal(0.5f, bar.transform.localScale.x, 4);
		Engine.Run(95);
		Assert.True(bar.renderer.enabled);
		Engine.Run(10);
		Assert.False(bar.renderer.enabled);
	}

	[Fact]
	public void PauseOnEsc() {
		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(1);
		Assert.NotNull(Find("PauseWnd(Clone)"));
		// Escape is still held, so GetKeyDown stays false and no second window opens. The scale is
		// expected to drop between 1.06 s and 1.12 s.
		Object.Destroy(Find("PauseWnd(Clone)"));
		// Still held: no second window.
		Engine.Run(52);
		Assert.Null(Find("PauseWnd(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(3);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void PauseButtonDrawnWhileTimeRunsAndClickPauses() {
		Assert.Contains(GUI.aDrawn, d => d.tex==Root._PauseTex && d.rect.Equals(new Rect(1730, 10, 180, 180)));
		// The mouse y of 980 becomes GUI y 1080-980 = 100. With x 1820, the point lies inside the
		// button's rect of x 1730–1910 and y 10–190.
		Input.SetMouse(true, new Vector3(1820, 980, 0));
		Engine.Run(1);
		Assert.NotNull(Find("PauseWnd(Clone)"));
		Engine.Run(56);
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain(GUI.aDrawn, d => d.tex==Root._PauseTex);
	}

	[Fact]
	public void GameOverSavesOnlyAHigherScore() {
		// At score 0 only the game-over window opens. A score of 7 opens the higher-score window
		// and saves 7, and repeating 7 is not sent to the cloud a second time.
		Root.OnGameOver();
		Assert.NotNull(Find("OverWnd(Clone)"));
		Assert.Null(Find("HigherScoreWnd(Clone)"));
		Root.GetScore().AddScore(7);
		Root.OnGameOver();
		Assert.NotNull(Find("HigherScoreWnd(Clone)"));
		Assert.Equal(7, PlayerPrefs.GetInt("score"));
		Root.OnGameOver();
		Assert.Equal(new[] { 7 }, BmobCloud.aScores);
	}

	[Fact]
	public void WindowEasesToItsTargetInTheHudSkin() {
		Root.OnGameOver();
		Engine.Run(1);
		Texture tex=Find("OverWnd(Clone)").GetComponent<UIRole>()._BackgroundTex;
		var drawn=GUI.aDrawn.Single(d => d.tex==tex);
		Assert.Equal(new Rect(690, -810, 540, 540), drawn.rect);
		Assert.Same(Root._CustomSkin, drawn.skin);
		Engine.Run(25);
		// A y of -270 is the midpoint of -810 and 270, where the eased curve passes halfway.
		Assert.Equal(-270f, GUI.aDrawn.Single(d => d.tex==tex).rect.y, 2);
		Engine.Run(40);
		Assert.Equal(new Rect(690, 270, 540, 540), GUI.aDrawn.Single(d => d.tex==tex).rect);
	}

	[Fact]
	public void HeaderForce() {
		// 12.5 up is expected to give no force and 6 up a force of 5. A flick adds 12/0.22 for one
		// header only, after which the force falls back.
		Assert.Equal(0f, Hit(12.5f));
		Assert.Equal(5f, Hit(6), 3);
		Assert.Equal(5+6/0.22f, Hit(0), 3);
		Flick(100);
		Assert.Equal(5+12/0.22f+6/0.22f, Hit(0), 3);
		Assert.Equal(5+6/0.22f, Hit(0), 3);
	}

	[Fact]
	public void FlickAndJump() {
		boyhead head=Find("head").GetComponent<boyhead>();
		// _AddForce is private, so it is read by reflection.
		FieldInfo addForce=typeof(boyhead).GetField("_AddForce", BindingFlags.NonPublic|BindingFlags.Instance);
		Flick(100);
		Assert.True(Find("body").GetComponent<Animator>().GetBool("Jump"));
		Assert.Equal(20f, (float)addForce.GetValue(head), 3);
		Input.SetMouse(false, new Vector3(900, 400, 0));
		Engine.Run(1);
		Assert.False(head.isSaveForce());
		Find("body").SendMessage("OnEndJump");
		Assert.Equal(0f, (float)addForce.GetValue(head));
	}

	[Fact]
	public void ThrowIn() {
		GameObject girl=Find("Girl"), ball=Find("CurBall");
		Texture message=girl.GetComponent<gril>()._Messages[0];
		// Five frames in she is still walking; after ten more she faces -z and throws.
		Engine.Run(5);
		Assert.False(girl.GetComponent<Animator>().GetBool("bThrow"));
		Engine.Run(10);
		Assert.InRange(girl.transform.position.x, -9f, -8.8f);
		Near(new Vector3(0, 0, -1), girl.transform.forward);
		Assert.True(girl.GetComponent<Animator>().GetBool("bThrow"));
		girl.SendMessage("OnThrow");
		Assert.Null(ball.transform.parent);
		Assert.Equal(55*Engine.fStep/ball.rigidbody.mass, ball.rigidbody.velocity.y, 3);
		girl.SendMessage("OnThrowEnd");
		// The ball is pushed off the z=0 plane and is expected back on it after one frame.
		ball.rigidbody.velocity.z=3;
		ball.transform.position+=Vector3.forward;
		Engine.Run(1);
		Assert.Equal(0f, ball.transform.position.z);
		Assert.True(ball.rigidbody.velocity.y<11);
		Assert.Contains(GUI.aDrawn, d => d.tex==message);
		// After 255 more frames (5.1 s) the message is no longer drawn.
		Engine.Run(255);
		Assert.DoesNotContain(GUI.aDrawn, d => d.tex==message);
	}

	[Fact]
	public void RivalTrailsAndWalksUntilOneSecondAfterTheLastSnap() {
		Transform rival=Find("badman").transform;
		Animator animator=rival.GetComponent<Animator>();
		// The rival is expected 30 behind the baby at x 0. After the baby moves to 10 it snaps to
		// -20, and it turns idle 25 frames later.
		Assert.Equal(-30f, rival.position.x);
		Assert.True(animator.GetBool("Walk"));
		Engine.Run(30);
		Find("Persion2").transform.position=new Vector3(10, 0, 0);
		Engine.Run(30);
		Assert.Equal(-20f, rival.position.x);
		Assert.False(animator.GetBool("Idel"));
		Engine.Run(25);
		Assert.True(animator.GetBool("Idel"));
	}

	[Fact]
	public void RivalJumpsToTheLandingPoint() {
		GameObject rival=Find("badman");
		// The rival is expected to reach (-20,5,0) at the top of the jump after 18 frames and to
		// land by 38. From far away it first snaps 20 back in z.
		Send(rival, "OnWillStop", new Vector3(-10, 0, 0));
		Engine.Run(18);
		Near(new Vector3(-20, 5, 0), rival.transform.position, 0.1f);
		Engine.Run(20);
		Near(new Vector3(-10, 0, 0), rival.transform.position, 0.1f);
		rival.transform.position=new Vector3(-200, 0, 0);
		Send(rival, "OnWillStop", new Vector3(5, 0, 3));
		Near(new Vector3(5, 1, -17), rival.transform.position);
		Engine.Run(40);
		Near(new Vector3(5, 1, 3), rival.transform.position, 0.1f);
	}

	[Fact]
	public void RivalTakesTheBallOutOfScreen() {
		GameObject rival=Find("badman");
		Transform ball=Find("CurBall").transform;
		// When called from far away, the rival snaps 10 past the point, takes the ball onto its
		// head and reaches x 5 after 18 frames.
		Send(rival, "OnOutScreen", new Vector3(-20, 4, 0));
		Engine.Run(18);
		Near(new Vector3(-20, 4, 0), rival.transform.position, 0.1f);
		Engine.Run(20);
		rival.transform.position=new Vector3(-200, 0, 0);
		Send(rival, "OnOutScreen", new Vector3(5, 4, 0));
		Near(new Vector3(15, 4, 0), rival.transform.position);
		Assert.Same(rival.GetComponent<badman>()._Head, ball.parent);
		Near(new Vector3(1.17f, 1.19f, 1.19f), ball.localPosition);
		Engine.Run(18);
		Assert.InRange(rival.transform.position.x, 4.9f, 5.1f);
	}

	[Fact]
	public void RivalWalk() {
		GameObject rival=Find("badman");
		Animator animator=rival.GetComponent<Animator>();
		Engine.Run(55);
		// The rival is expected to walk 3 after the Idel bool turns on, from -18 to -15.
		Send(rival, "Walk", new Vector3(15, 0, 0));
		Engine.Run(20);
		Assert.False(animator.GetBool("Idel"));
		Engine.Run(1);
		Assert.True(animator.GetBool("Idel"));
		Near(new Vector3(-18, 0, 0), rival.transform.position);
		Engine.Run(10);
		Near(new Vector3(-15, 0, 0), rival.transform.position);
	}

	[Fact]
	public void EndOfGame() {
		GameObject rival=Find("badman");
		Animator animator=rival.GetComponent<Animator>();
		// The time scale is expected to stay 1 for 53 frames and drop by 56. After the game ends,
		// each On-message clears the bool of its name.
		rival.SendMessage("OnAnimEnd");
		Assert.NotNull(Find("OverWnd(Clone)"));
		Engine.Run(53);
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(3);
		Assert.Equal(0f, Time.timeScale);
		foreach(string sBool in new[] { "Walk", "Run", "Jump", "GameOver" }) {
			animator.SetBool(sBool, true);
			rival.SendMessage("On"+sBool);
			Assert.False(animator.GetBool(sBool));
		}
	}
}
