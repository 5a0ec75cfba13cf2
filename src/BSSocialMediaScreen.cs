/*
 * Base class for one social-media layout. The generator calls the public initContent on every
 * screen. Each screen activates itself only when the requested type equals the type it reports,
 * and only then fills its content through the protected overload.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BSSocialMediaScreen : MonoBehaviour
{
    protected abstract BSSocialMediaGenerator.Type getType();

    public void initContent(BSSocialMediaGenerator.Type _type, BSDataRequest _request, BSDataRequestResponse _data)
    {
        gameObject.SetActive(_type == getType());
        if (_type == getType())
        {
            initContent(_request, _data);
        }
    }

    protected abstract void initContent(BSDataRequest _request, BSDataRequestResponse _data);
}
