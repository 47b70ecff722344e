/*
 * Plays a coin reward effect on enable. Three copies of particalSprite spawn 0.05 s apart at pos's
 * screen point, are parented to canvasParent, and spin while tweening to a local point. When each
 * tween ends, iTween calls partical1move, partical2move or partical3move on this object. Each
 * callback plays a sound, shrinks its copy toward a second point and destroys it after 0.3 s. Only
 * the first copy adds 50 to the balance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class instansiatePartical : MonoBehaviour
{
	public GameObject particalSprite;
	public Transform pos;
	public Camera cam;
	Vector3 screenpos;
	public GameObject canvasParent;
	public AudioSource audioSource;
	public AudioClip[] audioClips;
	public bool isNegative;
	GameObject obj;
	GameObject ob2;
	GameObject ob3;
	void OnEnable()
	{
		// The screen point is computed once per enable, so every replay uses where pos is at that
		// moment.
		screenpos=cam.WorldToScreenPoint(pos.localPosition);
		StartCoroutine (SpawnCoins());
	}

	IEnumerator SpawnCoins()
	{
			obj=Instantiate(particalSprite,screenpos,Quaternion.identity);
			// Assigning parent keeps the world position, so the copy stays at the spawn point
			// inside the canvas.
			obj.transform.parent=canvasParent.transform;
			iTween.RotateTo(obj,iTween.Hash("z",180f,"islocal",true,"speed",500f,"EaseType",iTween.EaseType.linear));
			// iTween calls onComplete by method name on onCompleteTarget, so renaming the callback
			// methods breaks the chain without a compile error.
			iTween.MoveTo(obj,iTween.Hash("x",15f,"y",250f,"z",0f,"islocal",true,"speed",800f,"EaseType",iTween.EaseType.spring,"onComplete","partical1move","onCompleteTarget",this.gameObject));
			yield return new WaitForSeconds(0.05f);
			ob2=Instantiate(particalSprite,screenpos,Quaternion.identity);
			ob2.transform.parent=canvasParent.transform;
			iTween.RotateTo(ob2,iTween.Hash("z",180f,"islocal",true,"speed",500f,"EaseType",iTween.EaseType.linear));
			iTween.MoveTo(ob2,iTween.Hash("x",15f,"y",250f,"z",0f,"islocal",true,"speed",1200f,"EaseType",iTween.EaseType.spring,"onComplete","partical2move","onCompleteTarget",this.gameObject));
			yield return new WaitForSeconds(0.05f);
			ob3=Instantiate(particalSprite,screenpos,Quaternion.identity);
			ob3.transform.parent=canvasParent.transform;
			iTween.RotateTo(ob3,iTween.Hash("z",180f,"islocal",true,"speed",500f,"EaseType",iTween.EaseType.linear));
			iTween.MoveTo(ob3,iTween.Hash("x",15f,"y",250f,"z",0f,"islocal",true,"speed",1200f,"EaseType",iTween.EaseType.spring,"onComplete","partical3move","onCompleteTarget",this.gameObject));
	}
	void partical1move()
	{
		// Needs at least two clips in audioClips: partical1move uses index 0 and partical2move
		// uses index 1.
		audioSource.clip=audioClips[0];
		audioSource.Play();
		Debug.LogError("partical");
		iTween.MoveTo(obj,iTween.Hash("x",-243f,"y",600f,"z",0f,"islocal",true,"time",0.3f,"EaseType",iTween.EaseType.spring));
		iTween.ScaleTo(obj,iTween.Hash("x",0f,"y",0f,"z",0f,"islocal",true,"time",0.3f,"EaseType",iTween.EaseType.linear));
		// The 0.3 s destroy delay matches the 0.3 s shrink tween, so the copy disappears as the
		// tween ends.
		Destroy(obj,0.3f);
		iTween.RotateTo (obj, iTween.Hash ("z",180f, "islocal",true,"time",0.3f,"EaseType",iTween.EaseType.linear));
		// The balance is credited once per effect, from the first copy's callback only.
		GameManager.Instance.IncreamentBalance (50);
	}

	void partical2move()
	{
		audioSource.clip=audioClips[1];
		audioSource.Play ();
		Debug.LogError("partical");
		iTween.MoveTo(ob2,iTween.Hash("x",-243f,"y",600f,"z",0f,"islocal",true,"time",0.3f,"EaseType",iTween.EaseType.spring));
		iTween.ScaleTo(ob2,iTween.Hash("x",0f,"y",0f,"z",0f,"islocal",true,"time",0.3f,"EaseType",iTween.EaseType.linear));
		Destroy(ob2,0.3f);
		iTween.RotateTo (ob2, iTween.Hash ("z",180f, "islocal",true,"time",0.3f,"EaseType",iTween.EaseType.linear));
	}

	void partical3move()
	{
		// No clip is assigned here, so it replays whatever partical2move set last.
		audioSource.Play ();
		Debug.LogError("partical");
		iTween.MoveTo(ob3,iTween.Hash("x",-243f,"y",600f,"z",0f,"islocal",true,"time",0.2f,"EaseType",iTween.EaseType.spring));
		iTween.ScaleTo(ob3,iTween.Hash("x",0f,"y",0f,"z",0f,"islocal",true,"time",0.3f,"EaseType",iTween.EaseType.linear));
		Destroy(ob3,0.3f);
		iTween.RotateTo (ob3, iTween.Hash ("z",180f, "islocal",true,"time",0.2f,"EaseType",iTween.EaseType.linear));
	}
}
