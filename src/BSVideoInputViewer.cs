/*
 * Shows either the DeckLink picture or the live-camera picture and reports which texture is
 * current. initInputs connects both display components to their inputs and resets to DeckLink.
 * setDecklinkActive toggles the DeckLink view object and also decides which texture getTexture
 * returns, so recording follows the visible choice.
 */
using UnityEngine;
using RenderHeads.Media.AVProLiveCamera;

public class BSVideoInputViewer : MonoBehaviour {

    public RenderHeads.Media.AVProDeckLink.uGUIDisplay m_decklink;
    public AVProLiveCameraUGUIComponent m_liveCamera;

    public GameObject m_decklinkView;
    public GameObject m_liveCameraView;

    protected bool __decklinkActive = true;

    public void initInputs( RenderHeads.Media.AVProDeckLink.DeckLinkInput _decklink, AVProLiveCamera _liveCamera )
    {
        m_decklink._inputDecklink = _decklink;
        m_liveCamera.m_liveCamera = _liveCamera;

        setDecklinkActive(true);
    }

    public void setDecklinkActive(bool _active)
    {
        __decklinkActive = _active;

        m_decklinkView.SetActive(__decklinkActive);
    }

    public Texture getTexture()
    {
        if( __decklinkActive )
        {
            return m_decklink.mainTexture;
        }

        return m_liveCamera.mainTexture;
    }
}
