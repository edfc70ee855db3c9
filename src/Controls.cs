/*
 * Drives one player: Update turns the selected input mode into a walk direction in cible and an
 * upper-body aim, and FixedUpdate moves the rigidbody along it. Zombie contact drains PV; at zero,
 * Die freezes time and disables all players. Restart then shows and posts the score, waits five
 * real seconds and reloads the level, while AddScoreCoroutine waits on scoreShown before showing
 * the leaderboard.
 */
using UnityEngine;

using System.Collections;

public class Controls : MonoBehaviour
{
	[SerializeField] private float _PV=20;
	/// <summary>
	/// Any assignment at or below zero calls Die; the dead flag there makes repeated damage after
	/// death do nothing.
	/// </summary>
	public float PV
	{
		get{ return _PV; }
		set
		{
			_PV= value;
			if(_PV<=0)
				Die();
		}
	}
	public static bool multiplayer=false;
	public float speed=100;
	private bool isCourageous;

	public enum ControlsMode
	{
		Keyboard,
		Controller,
		AI,
		Tactile
	}
	public Transform troncHaut;
	public Transform troncBas;
	private Rigidbody rigidbody;
	private Vector3 cible;
	private Animator animator;
	public int id;
	public ParticleSystem Bleed;
	public ControlsMode controls;
	private Weapon weapon;
	private float inversePvMax;
	private bool dead;
	public string gender;
	private bool scoreShown;
	/// <summary>
	/// A random word and verb are picked independently for the score text, so 12 kills may post "12
	/// guests welcomed".
	/// </summary>
	private static string[] scoresWords=new string[]{"zombies","guests","friends","people","friends"};
	private static string[] scoresVerbs=new string[]{"cured","welcomed","invited","came","cured","cried"};

	private void Die()
	{
		if(!dead)
		{
			if(GameJoltAPIManager.manager!=null)
			{
				if(ZombieSpawner.instance.zombiesKilled<=20)
					GameJoltAPIManager.manager.Achievement(19954);//achiev Army of Ten

				if(multiplayer&&ZombieSpawner.instance.zombiesKilled<=20)
					GameJoltAPIManager.manager.Achievement(19959);//achiev Crew
			}

			dead=true;
			// Scaled time stops here, which is why Restart waits with realtimeSinceStartup.
			Time.timeScale=0;
			foreach(GameObject g in GameObject.FindGameObjectsWithTag("Player"))
			{
				g.GetComponent<Controls>().enabled=false;
			}
			StartCoroutine(Restart());
		}
	}

	private IEnumerator Restart()
	{
		Debug.Log("scoring");

		scoreShown=false;

		UI.instance.ShowScore(gender);

		if(GameJoltAPIManager.manager!=null)
		{
			// When the cheat was used, no score is posted.
			if(!SelsaNiaCheatCode.cheater)
			{
				// AddScore removes itself from AddCallback on the first reply, so a response starts
				// the leaderboard only once.
				GJAPI.Scores.AddCallback += AddScore;

				if(GameJoltAPIManager.manager.userName!=string.Empty)
				{
					GJAPI.Scores.Add(ZombieSpawner.instance.zombiesKilled+" "+scoresWords[Random.Range(0,scoresWords.Length)]+" "+scoresVerbs[Random.Range(0,scoresVerbs.Length)],(uint)ZombieSpawner.instance.zombiesKilled);
				}
				else
				{
					// Without a signed-in user name, the score is posted as a guest named Guest.
					GJAPI.Scores.AddForGuest(ZombieSpawner.instance.zombiesKilled+" "+scoresWords[Random.Range(0,scoresWords.Length)]+" "+scoresVerbs[Random.Range(0,scoresVerbs.Length)],(uint)ZombieSpawner.instance.zombiesKilled,"Guest");
				}
			}
		}

		float endTime=Time.realtimeSinceStartup+5;
		while(Time.realtimeSinceStartup<endTime)
			yield return null;

		scoreShown=true;

		Time.timeScale=1;
		Application.LoadLevel(Application.loadedLevel);

		if(SelsaNiaCheatCode.cheater)
			StartCoroutine(AddScoreCoroutine(false));
	}

	private void AddScore(bool success)
	{
		GJAPI.Scores.AddCallback -= AddScore;
		StartCoroutine(AddScoreCoroutine(success));
	}

	private IEnumerator AddScoreCoroutine(bool success)
	{
		while(!scoreShown)
			yield return null;

		if(GameJoltAPIManager.manager!=null)
		{
			GJAPIHelper.Scores.ShowLeaderboards();
			while(!Input.GetMouseButtonDown(0))
				yield return null;
			GJAPIHelper.Scores.DismissLeaderboards();
		}

		Time.timeScale=1;
		Application.LoadLevel(Application.loadedLevel);
	}

	void Start ()
	{
		weapon=GetComponentInChildren<Weapon>();
		// Holds the reciprocal of the starting PV, so fillAmount is a fraction: 20 gives 0.05, and
		// PV 15 then fills 0.75.
		inversePvMax=1/PV;
		animator=GetComponent<Animator>();
		rigidbody=GetComponent<Rigidbody>();
		if(controls==ControlsMode.AI)
		{
			StartCoroutine(ChangeState());
			StartCoroutine(Shooter());
		}
	}

	void Update ()
	{
		if((controls==ControlsMode.Keyboard&&Input.GetMouseButtonDown(0))||(controls==ControlsMode.Controller&&Input.GetButtonDown("JoyShoot")))
		{
			weapon.Shoot();
		}

		Vector2 p=Camera.main.WorldToViewportPoint(rigidbody.position);
		// id must index UI.instance.pv and pvFill; the bar is anchored at the player's viewport
		// position.
		UI.instance.pv[id].anchorMin=p;
		UI.instance.pv[id].anchorMax=p;
		UI.instance.pvFill[id].fillAmount=PV*inversePvMax;
		cible=Vector3.zero;
		if(controls==ControlsMode.Keyboard)
		{
			cible=Input.GetAxis("Horizontal")*Vector3.right+Input.GetAxis("Vertical")*Vector3.forward;
			Vector3 screenPos=Camera.main.WorldToScreenPoint(transform.position);
			troncHaut.LookAt(new Vector3(transform.position.x+Input.mousePosition.x-screenPos.x, troncHaut.position.y, transform.position.z+Input.mousePosition.y-screenPos.y));
		}
		else if(controls==ControlsMode.Controller)
		{
			cible=Input.GetAxis("Horizontal2")*Vector3.right-Input.GetAxis("Vertical2")*Vector3.forward;
			troncHaut.LookAt(new Vector3(transform.position.x+Input.GetAxis("Horizontal3"), troncHaut.position.y, transform.position.z+Input.GetAxis("Vertical3")));
		}
		else if(controls==ControlsMode.AI)
		{
			GameObject[] zombies=GameObject.FindGameObjectsWithTag("Zombie");
			if(zombies.Length>0)
			{
				Vector3 target=Vector3.zero;
				foreach(GameObject z in zombies)
				{
					target+=z.transform.position;
				}
				// The AI moves away from or toward the zombies' average position: zombies at z 4
				// and 8 average z 6, and a courageous AI at the origin walks (0,0,1).
				target/=zombies.Length;
				if(!isCourageous)
					cible=(transform.position-target).normalized;
				else
					cible=(target-transform.position).normalized;
				cible.Set(cible.x,0,cible.z);
				troncHaut.SmoothLookAt(new Vector3(target.x, troncHaut.position.y, target.z), 20f);
			}
		}
		else if(controls==ControlsMode.Tactile)
		{
			cible=TouchControls.leftJoystick.GetAxis("Horizontal")*Vector3.right+TouchControls.leftJoystick.GetAxis("Vertical")*Vector3.forward;
			troncHaut.LookAt(new Vector3(transform.position.x+TouchControls.rightJoystick.GetAxis("Horizontal"), troncHaut.position.y, transform.position.z+TouchControls.rightJoystick.GetAxis("Vertical")));
			//shoot when stick are activated and pushed in the same time
			if(Mathf.Abs(TouchControls.rightJoystick.GetAxis("Horizontal"))+Mathf.Abs(TouchControls.rightJoystick.GetAxis("Vertical"))>=1)
			{
				weapon.Shoot();
			}
		}

		animator.SetBool("Walking",cible.magnitude>0);

		if(cible!=Vector3.zero)
			troncBas.SmoothLookAt(new Vector3(transform.position.x+cible.x,troncBas.transform.position.y,transform.position.z+cible.z),10f);
	}

	void FixedUpdate()
	{
		if(cible!=Vector3.zero)
			rigidbody.MovePosition(rigidbody.position+cible*Time.fixedDeltaTime*speed);
		// Turned off every physics step and turned back on by OnCollisionStay, so bleeding shows
		// only while a zombie is touching.
		Bleed.enableEmission=false;
	}

	void OnCollisionStay(Collision c)
	{
		if(c.gameObject.GetComponent<Zombie>())
		{
			Bleed.enableEmission=true;
			// Drains 5 PV per second for each touching zombie; the default 20 lasts 4 seconds
			// against one.
			PV-=Time.fixedDeltaTime*5;
		}
	}

	private IEnumerator ChangeState()
	{
		while(true)
		{
			isCourageous=!isCourageous;
			float endTime=Time.time+Random.Range(0.5f,5f);
			while(Time.time<endTime&&Vector3.Distance(cible,transform.position)>1)
				yield return null;
			// The extra yield guarantees at least one frame per toggle even when the wait
			// condition is already false.
			yield return null;
		}
	}

	private IEnumerator Shooter()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(0.2f,0.75f));
			if(GameObject.FindGameObjectsWithTag("Zombie").Length>0)
				weapon.Shoot();
		}
	}
}
