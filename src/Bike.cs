/*
 * Base for race bikes: on Awake it joins the shared finishers list and caches its Animator and
 * Water layer mask, and CheckForWater reports water beneath the bike while keeping the splash
 * particles in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bike : MonoBehaviour {
	public ParticleSystem[] splashParticls;
	public bool isWater;
    public Slider mySlider;
    public bool isPLayer;
	protected Animator anim;
    protected int waterLayer;
    public string playerName;
    [HideInInspector]
    public int totalPoints;
    public float myTime;

    void Awake()
    {
        GameManager.Instance.finishersList.Add(this);
         anim = GetComponent<Animator>();
         waterLayer = LayerMask.GetMask("Water");
    }

    void OnEnabe () {
		
	}

	/// <summary>
	/// Probes 0.5 units down from 0.3 above the pivot, Water layer only, so water from 0.3 above to
	/// 0.2 below the pivot counts; a hit starts any stopped splash system, a miss stops any playing
	/// one.
	/// </summary>
	protected bool CheckForWater(){
        Ray ray = new Ray(transform.position + Vector3.up * 0.3f, -Vector3.up);
		Debug.DrawRay(transform.position + Vector3.up * 0.3f, -Vector3.up, Color.blue);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 0.5f,waterLayer)){
			for(int i = 0; i < splashParticls.Length; i ++){
				if(!splashParticls[i].isPlaying){
					splashParticls[i].Play();
				}
			}
			return true;
		}else{
			for(int i = 0; i < splashParticls.Length; i ++){
				if(splashParticls[i].isPlaying){
					splashParticls[i].Stop();
				}
			}
		}
		return false;
	}
}
