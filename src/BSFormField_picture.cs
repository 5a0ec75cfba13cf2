/*
 * Keeps an image id as the field value: setValue stores it and loads that image from S3 using
 * m_type and the descriptor's image entity, and onBtnEdit opens an upload popup for the same id
 * and reloads the image when the popup reports success.
 */
using UnityEngine.UI;

//-----------------------------------------------
public class BSFormField_picture : BSFormField
{
	public BSImg m_img;
	public BSImg.S3Image m_type = BSImg.S3Image.profile;
	protected              string		  __id = "";

	//-----------------------------------------------
	public override string getValue()
	{
		return __id;
	}
	
	//-----------------------------------------------
	public override void setValue(string _value)
	{
		__id = _value;

		if (m_img != null)
		{
			m_img.loadFromS3(__id, m_type, __fieldDescriptor.m_imgEntity, null, false, false, true, false);
		}
	}

	//-----------------------------------------------
	public void onBtnEdit()
	{
		BSAppUI.GetInstance().popupUploadImage(__id, m_type, __fieldDescriptor.m_imgEntity, delegate(bool _ok)
			{ 
				if (_ok)
				{
					setValue(__id);
				}
			}
		);
	}
}
