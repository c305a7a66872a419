/*
 * Button handlers that ask the injected VideoAdSystem to preload a video and to show one under
 * "TEST", both passing null.
 */
using zaltanix.video;
using UnityEngine;
using Zenject;

public class TestVideoSystem : MonoBehaviour
{
    [Inject]
    private VideoAdSystem _videoAdSystem;

	public void OnPreloadVideoButtonClick()
	{
        _videoAdSystem.PreloadVideo(null);
	}

    public void OnShowVideoButtonClick()
    {
        _videoAdSystem.ShowVideo("TEST", null);
    }
}
