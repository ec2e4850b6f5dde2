/*
 * Picks the background sprite for a world screen, either by page or by advancing one step on each
 * call. Worlds are numbered from 1, and world 0 uses the same list as world 1; a world with one
 * sprite always shows it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldBackgroundController : MonoBehaviour
{
    [System.Serializable]
    public class Background
    {
        [SerializeField]
        private List<Sprite> _currentWorldBackgrounds;
        public List<Sprite> CurrentWorldBackgrounds
        {
            get { return _currentWorldBackgrounds; }
        }
    }

    [Header ("Target image")]
    [SerializeField]
    private Image _targetImage;

    [Header("All background of world")]
    [SerializeField]
    private List<Background> _worldsBackgrounds;

    public void SetBackground (int currentWorld,int pageNumber)
    {
        Background currentBackground;
        
        if(currentWorld == 0)
        {
            currentBackground = _worldsBackgrounds[0];
        }
        else
        {
            currentBackground = _worldsBackgrounds[currentWorld-1];
        }
		int backgroundsCount = currentBackground.CurrentWorldBackgrounds.Count;

        if (backgroundsCount == 1)
        {
            _targetImage.sprite = currentBackground.CurrentWorldBackgrounds[0];
            return;
        }

		// Pages cycle through the sprites: with 3 sprites, page 7 shows index 1.
		int backgroundNumber = pageNumber % backgroundsCount; 

        _targetImage.sprite = currentBackground.CurrentWorldBackgrounds[backgroundNumber];
	}

    public void SetBackground (int currentWorld)
    {
		Background currentBackground;

		if(currentWorld == 0)
		{
			currentBackground = _worldsBackgrounds[0];
		}
		else
		{
			currentBackground = _worldsBackgrounds[currentWorld-1];
		}

        int backgroundsCount = currentBackground.CurrentWorldBackgrounds.Count;
		
		if (backgroundsCount == 1)
		{
			_targetImage.sprite = currentBackground.CurrentWorldBackgrounds[0];
			return;
		}

		int backgroundNumber;
		// Each call advances the index stored under "World{n}" in PlayerPrefs and wraps it: with 3
		// sprites, successive calls show 0, 1, 2, 0. World 0 has its own key although it shares
		// world 1's sprites.
		string worldKey = string.Format("World{0}", currentWorld);

		if(!PlayerPrefs.HasKey(worldKey))
		{
			PlayerPrefs.SetInt(worldKey, 0);
			backgroundNumber = 0;
		}
		else
		{
			backgroundNumber = PlayerPrefs.GetInt(worldKey);
			backgroundNumber += 1;

			if(backgroundNumber == backgroundsCount)
			{
				backgroundNumber = 0;
			}

			PlayerPrefs.SetInt(worldKey, backgroundNumber);
		}

		_targetImage.sprite = currentBackground.CurrentWorldBackgrounds[backgroundNumber];
	}
}
