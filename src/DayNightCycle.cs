/*
 * Holds, for each patch, a set of time-of-day looks and applies the chosen one: cloud material,
 * section intensity and tint, global fog, and a tint on the selected character's materials.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour {
	
	[System.Serializable]
	public class TimeSettings {
		public Color tint;
		public float intensity;
		public Material cloud;
		public Color playerTint;
		public FogSettings fogSettings;
	}
	
	[System.Serializable]
	public class PatchProperties {
		public MeshRenderer cloud;
		public SetCombinedShaderSettings section;
		public TimeSettings[] timeSettings;
	}
	
	[System.Serializable]
	public struct FogSettings {
		public bool enabled;
		public Color color;
		public float start;
		public float end;
	}
	
	public PatchProperties[] patches;
	
	public void ApplyTimeSettings( int patchIndex, int timeIndex ) {
		//this breaks the sharedMat link in the scene
		patches[patchIndex].cloud.sharedMaterial = patches[patchIndex].timeSettings[timeIndex].cloud;
		patches[patchIndex].section.SetIntensity( patches[patchIndex].timeSettings[timeIndex].intensity );
		patches[patchIndex].section.SetColor( patches[patchIndex].timeSettings[timeIndex].tint );
		
		// Fog is a global RenderSettings value, so applying one patch changes fog for the whole
		// scene, and an entry with fog disabled turns it off.
		if(patches[patchIndex].timeSettings[timeIndex].fogSettings.enabled) {
			RenderSettings.fog = true;
			RenderSettings.fogColor = patches[patchIndex].timeSettings[timeIndex].fogSettings.color;
			RenderSettings.fogStartDistance = patches[patchIndex].timeSettings[timeIndex].fogSettings.start;
			RenderSettings.fogEndDistance = patches[patchIndex].timeSettings[timeIndex].fogSettings.end;
		} else {
			RenderSettings.fog = false;
		}
		
		if(LevelController.selectedCharacter != null) {
			foreach(Renderer renderer in LevelController.selectedCharacter.renderers) {
				// Writing to sharedMaterial changes the material itself, so every renderer that
				// shares it takes the tint as well.
				renderer.sharedMaterial.SetColor("_Color", patches[patchIndex].timeSettings[timeIndex].playerTint);
			}
		}
	}
	
	/// <summary>
	/// Applies only the player tint of patch 0, time set 0; clouds, intensity and fog are left as
	/// they are.
	/// </summary>
	public void SetRoomSettings() {
		
		if(LevelController.selectedCharacter != null) {
			foreach(Renderer renderer in LevelController.selectedCharacter.renderers) {
				renderer.sharedMaterial.SetColor("_Color", patches[0].timeSettings[0].playerTint);
			}
		}
	}
	
	
	/// <summary>
	/// ContextMenu makes Apply callable from the component's menu in the Inspector.
	/// </summary>
	[ContextMenu("Apply")]
	void Apply() {
		
		int patchIndex = 0;
		int timeSetIndex = 1;
		
		// The arguments are passed as (patch, time), so this editor preset applies time 1 of patch
		// 0.
		ApplyTimeSettings(patchIndex, timeSetIndex);
		
		print("Time settings applied");
	}
}
