/*
 * Keeps a list of saved vessel positions, each tagged with a vessel name and a scene name, and
 * places vessels in a scene from that list. ajouter_ou_MAJPosVessel updates an entry in place or
 * appends one, supprimer drops entries by name, and instancier_vessels_scene walks one scene's
 * entries. For each entry it either creates the vessel through the VesselController passed to the
 * constructor or moves the existing GameObject that has the vessel's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Position_Vessel_scene
{
	public string nom_vessel;
	public Position_spell pos_spell;
	public string nom_scene;
	
	public Position_Vessel_scene(string nom_vessel, Position_spell pos_spell, string nom_scene)
	{
		this.nom_vessel = nom_vessel;
		this.pos_spell = pos_spell;
		this.nom_scene = nom_scene;
	}
}

public class Liste_Positions_Vessels_scenes
{
	private List<Position_Vessel_scene> liste_positions_vessels_scenes = new List<Position_Vessel_scene>();

	
	public Liste_Positions_Vessels_scenes(VesselController vess_ctrller)
	{
		this.vess_ctrller = vess_ctrller;
	}
	
	/// <summary>
	/// Entries are matched on vessel name only, and only the first match is updated. Its stored
	/// scene name is kept even when nom_scene differs.
	/// </summary>
	public void ajouter_ou_MAJPosVessel(string nom_vessel, Vector3 pos, Quaternion rot, string nom_scene)
	{
		foreach (Position_Vessel_scene PosVessel in liste_positions_vessels_scenes)
		{
			if (PosVessel.nom_vessel.Equals(nom_vessel))
			{
				PosVessel.pos_spell.position = pos;
				PosVessel.pos_spell.rotation = rot;
				return;
			}
		}
		ajouter(nom_vessel, new Position_spell(pos,rot), nom_scene);
	}
	
	/// <summary>
	/// Matches are gathered first and removed afterwards, because removing from a List inside its
	/// own foreach throws InvalidOperationException. Every entry with the name is dropped.
	/// </summary>
	public void supprimer(string nom_vessel)
	{
		List<Position_Vessel_scene> liste_posve_a_supprimer = new List<Position_Vessel_scene>();
		foreach (Position_Vessel_scene PosVessel in liste_positions_vessels_scenes)
		{
			if (PosVessel.nom_vessel.Equals(nom_vessel))
			{
				liste_posve_a_supprimer.Add(PosVessel);
			}
		}
		
		foreach (Position_Vessel_scene PosVesselDel in liste_posve_a_supprimer)
		{
			liste_positions_vessels_scenes.Remove(PosVesselDel);
		}
	}
	
	private void ajouter(string nom_vessel, Position_spell pos_spell, string nom_scene)
	{
		Position_Vessel_scene pscene = new Position_Vessel_scene(nom_vessel, pos_spell, nom_scene);
		liste_positions_vessels_scenes.Add(pscene);
	}
	
	
	private VesselController vess_ctrller;
	
	public void instancier_vessels_scene(string scene, MonoBehaviour instance)
	{
		foreach (Position_Vessel_scene posVessel in liste_positions_vessels_scenes)
		{
			if (posVessel.nom_scene.Equals(scene))
			{
				string nom_vessel = posVessel.nom_vessel;
				// GameObject.Find looks objects up by name, so a vessel is recognised only if its
				// GameObject name equals nom_vessel. creer_ou_positionner_vessel sets that name
				// when it instantiates one.
				GameObject maGO = GameObject.Find(nom_vessel);
				// Vessels tagged "VesselInTranslation" are left where they are.
				if ((maGO != null) && maGO.tag.Equals("VesselInTranslation"))
				{
					continue;
				}
				else
				{
					creer_ou_positionner_vessel(nom_vessel, posVessel.pos_spell.position, posVessel.pos_spell.rotation);
				}
			}
		}
	}
    
	
	private void creer_ou_positionner_vessel(string nom_vessel, Vector3 pos, Quaternion rot)
	{
		GameObject maGO = GameObject.Find(nom_vessel);
		if (maGO == null)
		{
			maGO = vess_ctrller.instancier_vessel(pos, rot);
			maGO.name = nom_vessel;
		}
		else
		{
			// An existing vessel is moved only when its script has position_flyship_at_start set.
			// Otherwise it keeps its current transform.
			VesselControllerScript scriptVeh = maGO.GetComponent<VesselControllerScript>();
			if ( scriptVeh.position_flyship_at_start )
			{
				maGO.transform.position = pos;
				maGO.transform.rotation = rot;
			}
		}
	}
}
