/*
 * Plays pro.mp4 on black, aspect-filled and cancellable by input, then loads the opening scene.
 */
using UnityEngine;

public class MoviePlay : MonoBehaviour {
 
	private string selectedVideo = "1_3.mp4";
	void Start () 
	{
		iPhoneUtils.PlayMovie( "pro.mp4" , Color.black , iPhoneMovieControlMode.CancelOnInput, iPhoneMovieScalingMode.AspectFill );
		Application.LoadLevel( "opening" );
	}
		
    void OnGUI()
    {
    }
}
