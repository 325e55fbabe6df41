/*
 * Fades the alpha of a color uniform on the renderer's shared material, so every renderer using
 * that material changes too. A coroutine steps through FadeIn, Stay and FadeOut, restamping
 * m_StartTime at each; Update eases the progress and lerps alpha from m_FromValue to m_ToValue and
 * back, firing an optional event near the end of the fade-out. At the end updates stop and alpha
 * is written as 1.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("IxronorGames/Fade Material")]
public class ggFadeMaterial : MonoBehaviour
{
	public enum eType
	{
		Float,
	}
	
	public eType m_Type;
	
	public string m_UniformName = "_Color";
	public string m_ChannelId = "a";
	
	public float m_FromValue = 1.0f;
	public float m_ToValue = 1.0f;
	
	public enum eFadeState{
		FadeIn,
		Stay,
		FadeOut
	}
	private eFadeState m_FadeState;
	
	public float m_FadeInDuration;
	public float m_StayDuration;
	public float m_FadeOutDuration = 1.0f;
	public bool m_AutoSuicide;
	public float m_FadeInPow = 2;
	public float m_FadeOutPow = 2;
	private bool canUpdate = true;
	
	
    private float m_InitialValue;
	private Color m_InitialColor;
	
	private float m_StartTime = -1;
	private bool m_FadingDonePlayed;
	
	private Material m_TargetMaterial;
		
	private float GetTotalDuration()
	{
		return m_FadeOutDuration + m_StayDuration + m_FadeInDuration; 
	}
	
	void Start()
	{
		m_TargetMaterial = this.renderer.sharedMaterial;
		
		// Only the RGB of this color is reused; every write replaces its alpha.
		m_InitialColor = m_TargetMaterial.GetColor(m_UniformName);
		m_InitialValue = m_InitialColor.a;
		
		StartCoroutine(ChangeState());
	}
	
	public ggEventListHolder m_EvenToPlayOnceFadingDone;
	
	IEnumerator ChangeState(){
		
		m_StartTime = Time.time;
		yield return new WaitForSeconds(m_FadeInDuration);
			
		m_StartTime = Time.time;
		m_FadeState = eFadeState.Stay;
		yield return new WaitForSeconds(m_StayDuration);
		
		m_StartTime = Time.time;
		m_FadeState = eFadeState.FadeOut;
		yield return new WaitForSeconds(m_FadeOutDuration);
		
		canUpdate = false;
		m_TargetMaterial.SetColor(m_UniformName, new Color(m_InitialColor.r,m_InitialColor.g,m_InitialColor.b,1.0f));
	    
		
		if(m_AutoSuicide){
			GameObject.Destroy(this.gameObject);
		}
	}
	
	void Update () {
		if(!canUpdate)return;
		
		float f = m_ToValue;
		
		// Both fractions use the current step's start time; only the one matching the state is
		// used, and Stay keeps m_ToValue.
		float pctfadeIn  = Mathf.Clamp01((Time.time - m_StartTime) / m_FadeInDuration);
		float pctfadeOut  = Mathf.Clamp01((Time.time - m_StartTime) / m_FadeOutDuration);
		//make the fade in a little crazy ... :)
		pctfadeIn = 1.0f-Mathf.Pow(1.0f-pctfadeIn,m_FadeInPow);
		// Both use 1 minus (1 minus p) to the power, so p 0.5 with power 2 gives 0.75.
		pctfadeOut = 1.0f-Mathf.Pow(1.0f-pctfadeOut,m_FadeOutPow);
		
		
		switch(m_FadeState){
			case eFadeState.FadeIn:
				 
				f = Mathf.Lerp(m_FromValue, m_ToValue, pctfadeIn);
			break;
			case eFadeState.FadeOut:
				f = Mathf.Lerp(m_ToValue, m_FromValue,pctfadeOut);
			break;
		}
        
		// The event fires once, on the first fade-out frame that is at least 95% through the eased
		// fade.
		if(m_FadeState == eFadeState.FadeOut && pctfadeOut>=0.95f && !m_FadingDonePlayed){
			// With power 2 the eased 0.95 is reached at raw progress about 0.78, since 1 minus
			// sqrt 0.05 is 0.776.
			m_FadingDonePlayed = true;
			if(m_EvenToPlayOnceFadingDone != null)
				m_EvenToPlayOnceFadingDone.Apply();
		}
		
		m_TargetMaterial.SetColor(m_UniformName, new Color(m_InitialColor.r,m_InitialColor.g,m_InitialColor.b,f));
	
	}
};
