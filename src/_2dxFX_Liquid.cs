using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Update run in the editor, so effect values show without entering play
/// mode.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Standard/Liquid")]
[System.Serializable]
public class _2dxFX_Liquid : MonoBehaviour {
	[HideInInspector]
	public bool ActiveChange = true;
	[HideInInspector]
	public Material ForceMaterial;
	[HideInInspector]
	public int ShaderChange;
	private Material tempMaterial;
	private Material defaultMaterial;
	private string shader = "2DxFX/Standard/Liquid";
	[Range(0f,1.0f)]
	[HideInInspector]
	public float _Alpha = 1f;
	[Range(0f, 4f)]
	[HideInInspector]
	public float Heat = 1.0f;
	[Range(0f, 4f)]
	[HideInInspector]
	public float Speed = 1.0f;
	[Range(0f, 1f)]
	[HideInInspector]
	public float EValue=1.0f;
	[Range(-4f, 4f)]
	[HideInInspector]
	public float Light=3.0f;
	void Start () {
		ShaderChange = 0;
	}
	//This public function is needed for the Editor
	public void CallUpdate(){
		Update();
	}
	void Update () {
	//This if statement is for users that will use their 2DxFX_Standard materials for the effect
		if(ShaderChange==0&&ForceMaterial!=null){
			ShaderChange=1;
			// The old temp material is destroyed before switching so it does not linger as an
			// unreferenced asset.
			if(tempMaterial!=null){
				DestroyImmediate(tempMaterial);
			}
			GetComponent<Renderer>().sharedMaterial=ForceMaterial;
			ForceMaterial.hideFlags=HideFlags.None;
			ForceMaterial.shader=Shader.Find(shader);
			// With a user material assigned, values are no longer pushed each frame, so the
			// material keeps its own settings.
			ActiveChange=false;
		}
	//This is needed for the Editor to update real time when the user wants to change the amount of effect on a 2DxFX_Standard shader 
		if(ForceMaterial==null&&ShaderChange==1){
			if(tempMaterial!=null){
				DestroyImmediate(tempMaterial);
			}
			tempMaterial=new Material(Shader.Find(shader));
			tempMaterial.hideFlags=HideFlags.None;
			GetComponent<Renderer>().sharedMaterial=tempMaterial;
			ShaderChange=0;
			ActiveChange=true;
		}
	//Update the values of the temp material
		if(ActiveChange){
			// The inspector value is inverted before reaching the shader, so _Alpha 1 sends 0 and
			// _Alpha 0 sends 1.
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1f-_Alpha);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Distortion", Heat);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Speed", Speed);
			GetComponent<Renderer>().sharedMaterial.SetFloat("EValue", EValue);
			GetComponent<Renderer>().sharedMaterial.SetFloat("Light", Light);
		}
	}
	//Destroy the temp material when the game object is destroyed
	void OnDestroy(){
		// Cleanup only happens in edit mode, where materials created here would otherwise persist
		// in the scene.
		if(!Application.isPlaying&&Application.isEditor){
			if(tempMaterial!=null){
				DestroyImmediate(tempMaterial);
			}
			if(gameObject.activeSelf&&defaultMaterial!=null){
				GetComponent<Renderer>().sharedMaterial=defaultMaterial;
				GetComponent<Renderer>().sharedMaterial.hideFlags=HideFlags.None;
			}
		}
	}
	//Get the material back to the default material
	void OnDisable(){
		if(gameObject.activeSelf&&defaultMaterial!=null){
			GetComponent<Renderer>().sharedMaterial=defaultMaterial;
			GetComponent<Renderer>().sharedMaterial.hideFlags=HideFlags.None;
		}
	}
	//If the material is missing set up a new one
	void OnEnable(){
		// defaultMaterial is created once and reused for every later disable.
		if(defaultMaterial==null){
			defaultMaterial=new Material(Shader.Find("Sprites/Default"));
		}
		if(ForceMaterial==null){
			ActiveChange=true;
			tempMaterial=new Material(Shader.Find(shader));
			tempMaterial.hideFlags=HideFlags.None;
			GetComponent<Renderer>().sharedMaterial=tempMaterial;
		} else {
			ForceMaterial.shader=Shader.Find(shader);
			ForceMaterial.hideFlags=HideFlags.None;
			GetComponent<Renderer>().sharedMaterial=ForceMaterial;
		}
	}
}
