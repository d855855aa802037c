/*
 * Draws a full-screen texture whose alpha fades toward clear or opaque, optionally after an
 * initial delay, and when a fade-out finishes it may load a scene and additively load a back
 * scene. fadeIn and fadeOut set the direction and reset alpha, and Start begins with a fade-in
 * when fadeOnStart is set. SetChangeScene and SetBackScene must be called before the fade-out
 * reaches full opacity for the loads to happen.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeInOut : MonoBehaviour
{
	public Texture2D fadeOutTexture;     //텍스춰      
	public float fadeSpeed = 1.0F;       //속도	
	public bool firstDelayMode = false;
	public float firstDelayTime = 1.0f;	
	public bool sceneChange = false;
	public String scene;                 //씬 이름	
	public bool backSceneLoad = false;
	public string back_scene;
	public int drawDepth = -1000;        //depth
	public bool fadeOnStart = true;		 //씬  활성시 검은 화면에서 밝아지는것

	private float alpha = 1.0F;         //알파	값
	private int fadeDir = -1;           //밝아진다, 어두워진다	표시
	private bool stop = true;
	private float curTime;

	public virtual void OnGUI()
	{
		bool exChange = true;

		// OnGUI also runs for layout and input events: only the repaint, once a frame, advances
		// the delay and the fade.
		bool bRepaint = Event.current.type == EventType.Repaint;

		// While delaying, the texture is still drawn at its current alpha, so a starting fade-in
		// holds on the opaque screen.
		if (firstDelayMode)
		{
			if (bRepaint)
				curTime += Time.deltaTime;

			if (curTime >= firstDelayTime)
			{
				firstDelayMode = false;
			}			
		}
		else if (bRepaint)
		{
			// At fadeSpeed 1 a full fade takes about one second; the clamp keeps alpha within 0 to
			// 1.
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
		}

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);

		if (fadeDir == 1)
		{
			if (alpha >= 1)
			{
				if (stop == false && sceneChange == exChange)
				{
					if (scene != String.Empty)
					{
						print("Scene =====================" + scene);
						Application.LoadLevel(scene);
					}

					if (backSceneLoad == exChange)
					{
						Application.LoadLevelAdditive(back_scene);
					}
				}
				// Set even when nothing loads, so a finished fade-out loads at most once until
				// fadeOut is called again.
				stop = true;
			}
		}
	}

	public virtual void fadeIn()
	{
		fadeDir = -1;
		alpha = 1.0f;
		curTime = 0;
	}

	public virtual void fadeOut()
	{
		fadeDir = 1;
		alpha = 0;
		stop = false;
		curTime = 0;
	}

	public virtual void Start()
	{
		if (fadeOnStart)
		{
			alpha = 1.0f;
			fadeIn();
			stop = false;
		}
		else
		{
			alpha = 0.0f;
		}
	}

	public virtual void SetActiveChangeScene(bool state)
	{
		sceneChange = state;
	}
		
	public virtual void SetChangeScene(String szScene)
	{
		sceneChange = true;
		scene = szScene;
	}

	public virtual void SetBackScene(String szScene)
	{
		backSceneLoad = true;
		back_scene = szScene;		
	}
}
