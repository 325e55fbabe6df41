/*
 * Fades the alpha of a GUIText material or a GUITexture color: a coroutine walks FadeIn, Stay and
 * FadeOut, restamping m_StartTime at each step, while Update lerps alpha from that time;
 * afterwards the object is destroyed if m_AutoSuicide is set.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("IxronorGames/Fade Gui")]
public class ggFadeGui : MonoBehaviour
{
	public enum eGuiType{
		Text,
		Texture,
	};
	
	public eGuiType m_GuiType;
	
	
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
	
	private Color m_InitialColor;
	
	private float m_StartTime = -1;
	
	private float GetTotalDuration()
	{
		return m_FadeOutDuration + m_StayDuration + m_FadeInDuration; 
	}
	
	void Start()
	{
		// Type 0 is Text; the starting color's alpha is the level faded to and from.
		m_InitialColor = (int)m_GuiType == 0 ? guiText.material.color : guiTexture.color;
		StartCoroutine(ChangeState());
	}
	
	IEnumerator ChangeState(){
		
		m_StartTime = Time.time;
		yield return new WaitForSeconds(m_FadeInDuration);
			
		m_StartTime = Time.time;
		m_FadeState = eFadeState.Stay;
		yield return new WaitForSeconds(m_StayDuration);
		
		m_StartTime = Time.time;
		m_FadeState = eFadeState.FadeOut;
		yield return new WaitForSeconds(m_FadeOutDuration);
		
		if(m_AutoSuicide){
			GameObject.Destroy(this.gameObject);
		}
	}
	
	void Update () {
		
		Color c = m_InitialColor;
		
		switch(m_FadeState){
			case eFadeState.FadeIn:
				// Lerp clamps the fraction: 1 s into a 2 s fade toward alpha 0.8 gives 0.4, and
				// later frames hold the end value.
				c.a = Mathf.Lerp(0, m_InitialColor.a, ((Time.time - m_StartTime) / m_FadeInDuration));
			break;
			case eFadeState.FadeOut:
				c.a = Mathf.Lerp(m_InitialColor.a, 0, ((Time.time - m_StartTime) / m_FadeOutDuration));
			break;
		}
		
		if((int)m_GuiType == 0)
			guiText.material.color = c;
		else
			guiTexture.color = c;
	}
};
