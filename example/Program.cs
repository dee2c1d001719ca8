// The host's part, as Unity does it when it loads the scene: builds the scene's objects from the game's classes on the
// engine stand-in of stubs/, runs frames and gives the input, the collision and the animation events, printing what the game did.
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Parents first, then sets localPosition, so localPos is the offset from the parent. The
	/// parent setter keeps the world position, so setting the place before parenting would not give
	/// this offset.
	/// </summary>
	static GameObject Child(string sName, GameObject parent, Vector3 localPos){
		GameObject obj=new GameObject(sName);
		obj.transform.parent=parent.transform;
		obj.transform.localPosition=localPos;
		return obj;
	}
	// A prefab: a template that never runs itself.
	static GameObject Template(string sName){
		GameObject obj=new GameObject(sName);
		// While inactive it gets no Start or Update, and GameObject.Find skips it; Instantiate
		// makes its clones active.
		obj.SetActive(false);
		return obj;
	}
	/// <summary>
	/// An inactive UIRole window template. WindowEasesToItsTargetInTheHudSkin expects these values
	/// to give a 540 px square at x 690 that eases from y -810 to y 270 on the 1920x1080 screen.
	/// </summary>
	static GameObject Window(string sName){
		UIRole wnd=Template(sName).AddComponent<UIRole>();
		wnd._StartPos=new Vector2(0.5f,-0.5f);
		wnd._TargetPos=new Vector2(0.5f,0.5f);
		wnd._fSize=0.5f;
		wnd._BackgroundTex=new Texture();
		return wnd.gameObject;
	}
	// The scene; its objects are found by name.
	public static void Build(){
		// Made first, so Camera.main, the first active object with a Camera, is this one;
		// HudLayout measures the HUD from its place at (0,5,-40).
		GameObject cam=new GameObject("Main Camera");
		cam.transform.position=new Vector3(0,5,-40);
		cam.AddComponent<Camera>();
		UIRoot root=cam.AddComponent<UIRoot>();
		cam.AddComponent<FligCtrl>();
		cam.AddComponent<SmoothFollowCShap>();
		root._GoldCoin=Template("Coin");
		root._GoldCoin.AddComponent<UICoin>();
		// The glyph template for Score: ZFUINumber writes its TextMesh, and the Renderer holds the
		// colour that ScoreCounter reads.
		GameObject number=Template("Number");
		number.AddComponent<ZFUINumber>();
		number.AddComponent<TextMesh>();
		number.AddComponent<Renderer>();
		root._GoldScore=Template("Score");
		root._GoldScore.AddComponent<Score>().NumberTemplete=number;
		root._ForceBar=Template("ForceBar");
		root._ForceBar.AddComponent<forcebar>();
		root._ForceBar.AddComponent<Renderer>();
		root._PauseWndTemplete=Window("PauseWnd");
		root._OverWndTemplete=Window("OverWnd");
		root._HigherScoreWndTemplete=Window("HigherScoreWnd");
		root._CustomSkin=new GUISkin();
		root._PauseTex=new Texture();

		GameObject girl=new GameObject("Girl");
		girl.transform.position=new Vector3(-10,0,0);
		girl.AddComponent<Animator>();
		gril girlCtrl=girl.AddComponent<gril>();
		// ThrowIn expects the girl, who starts at x -10, to stop between x -9 and -8.8.
		girlCtrl._Stop=-9;
		girlCtrl._Messages=new Texture[]{new Texture()};
		girlCtrl._Ball=Child("CurBall",girl,new Vector3(0.5f,1.5f,0.5f));
		girlCtrl._Ball.AddComponent<Ball>();
		girlCtrl._Ball.AddComponent<Collider>();
		Rigidbody ball=girlCtrl._Ball.AddComponent<Rigidbody>();
		// Without gravity the ball rests in her hand until it gets a force. With mass 0.1, ThrowIn
		// expects a speed of 55·0.02/0.1 = 11 upward after OnThrow.
		ball.useGravity=false;
		ball.mass=0.1f;

		GameObject baby=new GameObject("Persion2");
		baby.AddComponent<Persion2>();
		GameObject body=Child("body",baby,Vector3.zero);
		body.AddComponent<boybody>();
		body.AddComponent<Animator>();
		GameObject head=Child("head",body,Vector3.up*2);
		head.AddComponent<boyhead>();
		head.AddComponent<Collider>();
		// The hat is the object that Main and HeaderForce send the ball's collisions to.
		GameObject hat=Child("hat",head,Vector3.up*0.5f);
		hat.AddComponent<boyHat>();
		hat.AddComponent<Collider>();

		GameObject rival=new GameObject("badman");
		rival.transform.position=new Vector3(-50,0,0);
		rival.AddComponent<Animator>();
		rival.AddComponent<Animation>();
		rival.AddComponent<badman>()._Head=Child("badhead",rival,Vector3.up*2).transform;
	}
	static void Say(string sLine){
		System.Console.WriteLine(sLine);
	}
	static void Main(){
		Build();
		// The first frame runs every Start and then one pass of each update.
		Engine.Run(1);
		Score score=UIRoot.GetRoot().GetScore();
		Say("score shows "+string.Concat(score.GetComponentsInChildren<TextMesh>().Select(t=>t.text))+" at "+score.transform.position
			+", coin at "+UIRoot.GetRoot().GetCoin().transform.position+", force bar at "+GameObject.Find("ForceBar(Clone)").transform.position);
		Say("rival snapped to x "+GameObject.Find("badman").transform.position.x+", 30 behind the baby at x "+GameObject.Find("Persion2").transform.position.x);

		// Fifteen more frames (0.3 s) bring the girl to her stop; ThrowIn checks the same state.
		Engine.Run(15);
		GameObject girl=GameObject.Find("Girl");
		Say("girl stopped at x "+girl.transform.position.x+", turned to face "+girl.transform.forward+", throwing: "+girl.GetComponent<Animator>().GetBool("bThrow"));
		// OnThrow and OnThrowEnd are sent by hand, as an animation event would send them; the
		// frame between them lets the ball move.
		girl.SendMessage("OnThrow");
		Engine.Run(1);
		girl.SendMessage("OnThrowEnd");
		Rigidbody ball=GameObject.Find("CurBall").rigidbody;
		// First throws if the message texture was not drawn in the last frame's OnGUI.
		Rect message=GUI.aDrawn.First(d=>d.tex==girl.GetComponent<gril>()._Messages[0]).rect;
		Say("ball freed: velocity "+ball.velocity+", message drawn at x "+message.x+", "+message.width+" px wide");

		// A press at y 300 counts as a button-down on the next frame; moving to y 400 while still
		// held makes FligCtrl.GetOffset 100.
		Input.SetMouse(true,new Vector3(900,300,0));
		Engine.Run(1);
		boyhead head=GameObject.Find("head").GetComponent<boyhead>();
		Say("press: the baby jumps: "+GameObject.Find("body").GetComponent<Animator>().GetBool("Jump"));
		Input.SetMouse(true,new Vector3(900,400,0));
		Engine.Run(1);
		Say("dragged 100 px up: the head holds the flick's extra force: "+head.isSaveForce());
		// No physics runs, so the collision is sent to the hat by hand. The upward speed read
		// between enter and exit lets the force be worked back as Δv·mass/fStep, the inverse of
		// AddForce: a change of 1 gives 1·0.1/0.02 = 5.
		Collision hit=new Collision();
		hit.collider=ball.collider;
		GameObject hat=GameObject.Find("hat");
		hat.SendMessage("OnCollisionEnter",hit,SendMessageOptions.DontRequireReceiver);
		float fSpeed=ball.velocity.y;
		hat.SendMessage("OnCollisionExit",hit,SendMessageOptions.DontRequireReceiver);
		Say("header with the flick: a force of "+(ball.velocity.y-fSpeed)*ball.mass/Engine.fStep+" on the ball, its upward speed "+fSpeed+" -> "+ball.velocity.y);
		Input.SetMouse(false,new Vector3(900,400,0));
		Engine.Run(1);
		GameObject.Find("body").SendMessage("OnEndJump");
		Say("released and landed: the head holds the flick: "+head.isSaveForce());

		// The key is held for one frame only, so GetKeyDown reports it once.
		Input.SetKey(KeyCode.Escape,true);
		Engine.Run(1);
		Input.SetKey(KeyCode.Escape,false);
		Say("Esc: pause window open: "+(GameObject.Find("PauseWnd(Clone)")!=null)+", time scale "+Time.timeScale);
		// These are 56 frames of 0.02 s; PauseOnEsc expects the scale to be still 1 after 53 of
		// them and 0 after 56.
		Engine.Run(56);
		Say("1.1 s later: time scale "+Time.timeScale);

		// Sent as the rival's animation event would be; EndOfGame expects the game-over window to
		// open at once.
		GameObject.Find("badman").SendMessage("OnAnimEnd");
		Engine.Run(1);
		Say("rival's end animation: game-over window open: "+(GameObject.Find("OverWnd(Clone)")!=null));
	}
}
