/*
 * Swaps the renderer's main texture through frames every Update, looping at framesPerSecond.
 */
using System;
using UnityEngine;



[System.Serializable]
public class AnimateTexture : MonoBehaviour
{
	public Texture[] frames;
	public int framesPerSecond = 10;

	public virtual void  Update()
	{
		// Example: 1.25s at 10 fps with 4 frames gives 12.5 % 4 = 0.5, so index 0.
		int index = ((int) (Time.time * framesPerSecond % frames.Length));
		GetComponent<Renderer>().material.mainTexture = frames[index];
	}

	public virtual void  Main()
	{}
}
