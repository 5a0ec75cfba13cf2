using System;

//! Object just containing an id and name
//! - might be used when a list of objects are needed
public class BSObjectBasic : BSObject
{
	public const string OBJECT_TYPE = "ObjectBasic";
	protected string __name = "";
	
	protected string __p1 = "";
	protected string __p2 = "";
	
	public BSObjectBasic() {}
	/// <summary>
	/// Second extra value is not taken here and starts empty until setP2.
	/// </summary>
	public BSObjectBasic(string _id, string _name, string _p1 = "")
		: base (_id)
	{
		__name = _name;
		__p1 = _p1;
	}
	
	//! Access
	public string getP1() { return __p1; }
	public string getP2() { return __p2; }

	public void setP2(string _value) { __p2 = _value; }

	public override string getObjectType() { return OBJECT_TYPE; }
	public string getName() { return __name; }
}
