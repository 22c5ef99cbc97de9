/*
 * Gives each pickable room object its pick-up, hold and put-back behaviour. Start records the
 * original parent and local pose, and PlaceBack restores them. PickingUp and PlaceBack switch the
 * object between layers 10 and 9 and start or stop the lighter's flame particles. A held cigarette
 * casts a ray from each of its smoke particles and records the screen hits in
 * RoomStateInfo.SmokeList.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// None means nothing is held; RoomStateInfo.Type returns it when SelectedItem is null.
/// None is zero, the default for an unset field, so it stands for no item.
/// </summary>
public enum RoomItemTypes
{
None,
Battery,
Cigarette,
Lighter,
Magnet,
}

public class RoomItemBase : MonoBehaviour {
	
	//-- Anim Position Values
	private Vector3 locPos;
	private Quaternion locRot;
	public RoomItemTypes ItemType;
	
	private GameObject computer_screen;
	private Transform orignParent;
	
	// Use this for initialization
	void Start () {
		// Snapshot used by PlaceBack. It must run before any pickup, or PlaceBack restores unset
		// values.
		orignParent = transform.parent;
		locPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		locRot = transform.localRotation;
		if(ItemType == RoomItemTypes.Lighter)
		{
			// Lighters need a particle system on their first child, or this line throws.
			transform.GetChild(0).particleSystem.Stop();//Stop effect playing for lighter
		}

		computer_screen = GameObject.Find("computerScreen");
	}
	
	public void PickingUp()
	{
		// Layer 10 marks the item as held. PlaceBack sets it back to 9.
		gameObject.layer = 10;
		
		if(ItemType == RoomItemTypes.Lighter)
		{
			transform.GetChild(0).particleSystem.Play();
		}
	}
	
	/// <summary>
	/// HandBehavior calls this each step. The item is reparented under the hand, then its local
	/// pose is set relative to that hand.
	/// </summary>
	public void Holding(Transform p, Vector3 TargetPos, Quaternion targetRot)
	{
		transform.parent = p;
		
		transform.localPosition = TargetPos;
		transform.localRotation = targetRot;
	}
	
	public void PlaceBack()
	{
		transform.parent = orignParent;
		transform.localPosition = locPos;

		transform.localRotation = locRot;
		gameObject.layer = 9;

		if(ItemType == RoomItemTypes.Lighter)
		{
			transform.GetChild(0).particleSystem.Stop(); //Stop effect playing for lighter
		}
	}
	
	void Update()
	{
		// The smoke list is rebuilt each frame only for the selected cigarette, and left untouched
		// otherwise.
		if(ItemType == RoomItemTypes.Cigarette && RoomStateInfo.SelectedItem == this)
		{
			if(RoomStateInfo.SmokeList == null)
				RoomStateInfo.SmokeList = new List<Smokefx>(64);
			RoomStateInfo.SmokeList.Clear();

			Transform child = transform.GetChild(0);
			ParticleSystem particles = (ParticleSystem)child.GetComponent(typeof(ParticleSystem));
			if (particles!=null)
			{
				ParticleSystem.Particle[] p = new ParticleSystem.Particle[particles.particleCount];
				particles.GetParticles(p);
				
				
				GameObject cam3d = GameObject.Find("3DCamera");

				
				for(int i=0;i<p.Length;++i)
				{
					// Each particle is projected along the 3D camera's forward direction. Hits
					// within 2 units of the screen record the texture coordinate and particle
					// size.
					Ray ray = new Ray(p[i].position, cam3d.transform.forward);
					
					RaycastHit screenhit;
					bool hitscreen = computer_screen.collider.Raycast(ray, out screenhit, 2.0f);
					
					if(hitscreen)
					{
						Smokefx fx = new Smokefx();
						fx.ScreenPos = screenhit.textureCoord;
						fx.Size = p[i].size;
						RoomStateInfo.SmokeList.Add(fx);
					}
				}
			}
		}
	}
}
