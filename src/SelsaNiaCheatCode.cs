using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelsaNiaCheatCode : MonoBehaviour
{
	private List<KeyCode> up=new List<KeyCode>();
	private List<KeyCode> down=new List<KeyCode>();
	private List<KeyCode> left=new List<KeyCode>();
	private List<KeyCode> right=new List<KeyCode>();
	private List<KeyCode> start=new List<KeyCode>();
	private int codePosition=0;
	public static bool cheater;

	void Awake ()
	{
		cheater=false;
		up.Add(KeyCode.UpArrow);
		up.Add(KeyCode.Z);
		up.Add(KeyCode.W);
		down.Add(KeyCode.DownArrow);
		down.Add(KeyCode.S);
		left.Add(KeyCode.LeftArrow);
		left.Add(KeyCode.Q);
		left.Add(KeyCode.A);
		right.Add(KeyCode.RightArrow);
		right.Add(KeyCode.D);
		start.Add(KeyCode.KeypadEnter);
		start.Add(KeyCode.Return);
		start.Add(KeyCode.Mouse0);	
	}

	void Update ()
	{
		foreach(KeyCode k in up)//haut
		{
			if(Input.GetKeyDown(k))
			{
				if (codePosition==4||codePosition==6)
				{
					Valid();
				}
				else
				{
					Invalid();
				}
			}
		}

		foreach(KeyCode k in down)//bas
		{
			if(Input.GetKeyDown(k))
			{
				if (codePosition==5||codePosition==7)
				{
					Valid();
				}
				else
				{
					Invalid();
				}
			}
		}

		foreach(KeyCode k in left)//gauche
		{
			if(Input.GetKeyDown(k))
			{
				if (codePosition==2||codePosition==3)
				{
					Valid();
				}
				else
				{
					Invalid();
				}	
			}
		}	

		foreach(KeyCode k in right)//droite 2 fois + variantes pour qwerty
		{
			if(Input.GetKeyDown(k))
			{
				if (codePosition==0||codePosition==1)
				{
					Valid();
				}
				else
				{
					Invalid();
					Valid();
				}
			}
		}

		foreach(KeyCode k in start)//menu start fin
		{
			if(Input.GetKeyDown(k))
			{
				if (codePosition==8)
				{
					Valid();
				}
				else
				{
					Invalid();
				}
			}
		}
	}

	void Valid()//si la lettre est la bonne
	{
		codePosition++;
		if(codePosition==9)//si on a tout juste on active le code sur les armes
		{
			foreach(GameObject p in GameObject.FindGameObjectsWithTag("Player"))
			{
				Weapon w=p.GetComponentInChildren<Weapon>();
				if(GameJoltAPIManager.manager!=null)
					GameJoltAPIManager.manager.Achievement(19961);
				cheater=true;
				if(w!=null)
					w.CheatCode();
			}
			Invalid();
		}

		if(codePosition==1)//si c'est la premire bonne lettre, on entame un dcompte pour qu'on ait pas plusieurs minutes entre le premier et le deuxime mouvement
		{
			StartCoroutine(InvalidSoon());
		}
	}

	private IEnumerator InvalidSoon()
	{
		float endTime=Time.realtimeSinceStartup+10;
		while(Time.realtimeSinceStartup<endTime&&codePosition>0)
			yield return null;
		Invalid();
	}
	

	void Invalid()//tout recommence lorsque l'on a pas respect lordre
	{
		codePosition=0;
	}
}
