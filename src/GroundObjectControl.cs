/*
 * Manages the coins, rocks and roadside objects kept as children of this transform on a looping
 * road. On each ground loop it shifts objects still ahead down by the loop length, destroys the
 * ones below it, and spawns roadside items on both sides plus one coin row or rock per lane up to
 * the game level. Every frame, an object inside a depth band whose x equals the car's is removed
 * and counts as a coin or as damage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class GroundObjectControl : MonoBehaviour {
	/// <summary>
	/// Element 0 is spawned far out with random spread and a fixed scale; the others are placed at
	/// x ±580.
	/// </summary>
	public List<GameObject> lstGroundObj = new List<GameObject>();
	public GameObject gmObjCoin;
	public GameObject gmObjRock;
	private Vector3 objPos;
	/// <summary>
	/// Loop length subtracted from y when the road wraps; fRoadLangth is the y offset where new
	/// objects start.
	/// </summary>
	private float fLoopRoad = 15000f;
	private float fRoadLangth = 20000f;

	// Use this for initialization
	void Start () {

	}

	public void SkillCoin() {
		// A copy of the children, since detaching one inside the loop would skip the next.
		foreach (Transform t in transform.Cast<Transform>().ToList()) {
			if (t.name.Contains("Skeleton") || t.name.Contains("Rock")) {
				// Only objects with x from -280 to 280 are converted, each into four coins 600
				// units apart upward with depths 6 to 9.
				if (t.localPosition.x>= -280f && t.localPosition.x<=280f) {
					for (int i=0; i<4; i++) {
						GameObject o = Instantiate(gmObjCoin) as GameObject;
						o.transform.parent = transform;
						o.transform.localPosition = t.localPosition + new Vector3(0f,  i*600f, 0f);
						o.GetComponent<UISprite>().depth = 6+i;
					}
					// Detaching removes it from this transform's children at once, since the
					// destroy only happens later.
					t.parent = null;
					DestroyObject(t.gameObject);
				}
			}
		}
	}

	public void SetAtlas(UIAtlas at)
	{

		//set atlas for basic item
		foreach (Transform t in transform) {
			if (t.name.Contains("GmObj0") || t.name.Contains("GmObj-Rock") || t.name.Contains("GmObj-Coin")) {
				DestroyObject(t.gameObject);
			}
		}
		gmObjCoin.GetComponent<UISprite>().atlas = at;
		gmObjRock.GetComponent<UISprite>().atlas = at;
		foreach(GameObject g in lstGroundObj) {
			g.GetComponent<UISprite>().atlas = at;
		}
		foreach (Transform t in transform) {
			if (t.name.Contains("GmObj")) {
				// For example y 18000 becomes 3000, while y 9000 is destroyed.
				if (t.localPosition.y>=fLoopRoad) {
					t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y-fLoopRoad);
				}
				else {
					DestroyObject(t.gameObject);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		foreach (Transform t in transform.Cast<Transform>().ToList()) {
			if (t.name.Contains("GmObj")) {
				// A hit needs world z between 0.6 and 3.5 and an x exactly equal to the car's
				// local x, so lane positions must match exactly.
				if (t.position.z > 0.6f && t.position.z < 3.5f) {
					if (t.localPosition.x ==  CarRace.instance.transform.localPosition.x) {
						t.parent = null;
						DestroyObject(t.gameObject);	
						if (t.name.Contains("Coin")) {
							CarRace.instance.GotCoin();
						}
						else {
							// While the joker is in use, hits other than coins are only logged.
							if (MainApp.instance.IsUsingJoker()) {
								print("skill joker");
							}
							else {
								print("damge");
								print(t.name + t.position.z);
								CarRace.instance.Damage();
							}
						}
					}
				}
			}
		}
		
	}

	void OnGroundLoop(
	) {
		if (CarRace.instance.bGameOver)
			return;
		foreach (Transform t in transform) {
			if (t.name.Contains("GmObj")) {
				if (t.localPosition.y>=fLoopRoad) {
					t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y-fLoopRoad);
				}
				else {
					DestroyObject(t.gameObject);
				}
			}
		}

		// The bound is drawn again on every loop test, so the count is not one fixed draw.
		for (int i=0; i<UnityEngine.Random.Range(10,25); i++) {
			int r = UnityEngine.Random.Range(0, lstGroundObj.Count);
			GameObject go = Instantiate(lstGroundObj[r]) as GameObject;
			go.transform.parent = transform;
			if (r==0) {
				// Range(5,50)*50 gives 250 to 2500, so x lies from -830 to -3080 and y from 20800
				// to 100000.
				go.transform.localPosition = new Vector3(-580f -UnityEngine.Random.Range(5f, 50f)*50f, fRoadLangth +800f*UnityEngine.Random.Range(1f, 100f));
				go.transform.localScale = new Vector3(800f, 200f, 1000f);
			}
			else {
				go.GetComponent<UISprite>().depth = 12-UnityEngine.Random.Range(1,6);
				// The int Range(1,3) yields 1 or 2, so y is 26600 or 33200.
				go.transform.localPosition = new Vector3(-580f, fRoadLangth +6600f*UnityEngine.Random.Range(1,3));
			}
		}
		for (int i=0; i<UnityEngine.Random.Range(10,25); i++) {
			int r = UnityEngine.Random.Range(0, lstGroundObj.Count);
			GameObject go = Instantiate(lstGroundObj[r]) as GameObject;
			go.transform.parent = transform;
			if (r==0) {
				go.transform.localPosition = new Vector3(580f + UnityEngine.Random.Range(5f, 50f)*50f, fRoadLangth +800f*UnityEngine.Random.Range(1f, 100f));
				go.transform.localScale = new Vector3(800f, 200f, 1000f);
			}
			else {
				go.GetComponent<UISprite>().depth = 12-UnityEngine.Random.Range(1,6);
				go.transform.localPosition = new Vector3(580f, fRoadLangth +6600f*UnityEngine.Random.Range(1,3));		
			}
		}

		int[] lastRandom = new int[3];
		// Lanes run consecutively modulo 4 from r1; for example r1 3 and level 2 give lanes 3 and
		// 0.
		int r1 = UnityEngine.Random.Range(0, 4);
		for (int i=0; i<CarRace.instance.GameLevel; i++) {
			lastRandom[i] = (r1+i)%4;
		}

		for (int i=0; i<CarRace.instance.GameLevel; i++) {
			int randPos = lastRandom[i];
			GameObject go;
			// r is 0, 1 or 2; only 1 gives coins, so a rock comes up twice as often.
			int r = UnityEngine.Random.Range(0, 3);
			switch(r) {
			case 1: 
				for (int j=0; j<(2+CarRace.instance.GameLevel);j++) {
					GameObject g = Instantiate(gmObjCoin) as GameObject;
					g.transform.parent = transform;
					// The first coin is at y 21800 and each next one is 600 lower; at level 2 the
					// four coins sit at 21800, 21200, 20600 and 20000.
					g.transform.localPosition = new Vector3(CarRace.fWayPos[randPos], fRoadLangth +(2000-200)-j*(600));
					g.GetComponent<UISprite>().depth = 6+j;
				}
				break;//coin
			case 2: 
				go = Instantiate(gmObjRock) as GameObject;
				go.transform.parent = transform;
				// y ranges from 20500 to 25000.
				go.transform.localPosition = new Vector3(CarRace.fWayPos[randPos], fRoadLangth + 500f*UnityEngine.Random.Range(1f, 10f));
				break;//rock
			default: 
				GameObject go1 = Instantiate(gmObjRock) as GameObject;
				go1.transform.parent = transform;
				go1.transform.localPosition = new Vector3(CarRace.fWayPos[randPos], fRoadLangth + 500f*UnityEngine.Random.Range(1f, 10f));
				break;
			}
		}
	}
}
