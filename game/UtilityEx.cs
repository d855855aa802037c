/*
 * Static helpers for game code: finding objects and cameras by name, interpolating points (linear,
 * Catmull-Rom, quadratic Bezier), measuring distances, converting and wrapping angles,
 * comma-grouping integers, and Base64 over UTF-8 text. None of them keeps state, and Start and
 * Update are empty.
 */
using UnityEngine;
using System.Collections;

public class UtilityEx : MonoBehaviour
{

#region [Find GameObject]
	public static GameObject FindGameObjectByName(string name)
	{
		// Scans every Transform that FindObjectsOfType returns and gives back the first object
		// with that name, or null.
		Transform[] _aResult = (Transform[])FindObjectsOfType (typeof(Transform));
		foreach (Transform tr in _aResult) {
			if (tr.gameObject.name == name)
				return tr.gameObject;
		}

		return null;
	}

	public static Vector3 GetCameraPosition(string name)
	{
		Vector3 _vPosition 	= new Vector3(0, 0, 0);
		GameObject _objCamera = null;
		Camera[] _aResult = (Camera []) FindObjectsOfType (typeof(Camera));
		foreach (Camera cam in _aResult) {
			if (cam.name == name) {
				_objCamera = cam.gameObject;
				_vPosition = _objCamera.transform.position;
				break;
			}
		}

		// Returns the zero vector when no camera matches, which cannot be told apart from a camera
		// at the origin.
		return _vPosition;
	}
#endregion

	public static Vector3 GetVector3Lerp(Vector3 v1, Vector3 v2, float fStep)
	{
		Vector3 vResult;
		// fStep is not clamped: with v1 = 0 and v2 = 10, a step of 0.25 gives 2.5 and a step of 2
		// gives 20.
		vResult.x = v1.x + ( v2.x - v1.x ) * fStep;
		vResult.y = v1.y + ( v2.y - v1.y ) * fStep;
		vResult.z = v1.z + ( v2.z - v1.z ) * fStep;

		return vResult;
	}

	public static Vector3 GetVector3CatmullRom(Vector3 v1, Vector3 v2,Vector3 v3, Vector3 v4, float fStep)
	{
		Vector3 vResult;
		
		float f2 = fStep*fStep;
		float f3 = f2 * fStep;
		
		// At fStep 0 this yields v2 and at 1 it yields v3; v1 and v4 only shape the tangents.
		vResult.x = 0.5f*((((2.0f * v2.x) + (-v1.x + v3.x) * fStep) + ((((2.0f * v1.x) - (5.0f * v2.x)) + (4.0f * v3.x)) - v4.x) * f2) + (((-v1.x + (3.0f * v2.x)) - (3.0f * v3.x)) + v4.x) * f3);
		vResult.y = 0.5f*((((2.0f * v2.y) + (-v1.y + v3.y) * fStep) + ((((2.0f * v1.y) - (5.0f * v2.y)) + (4.0f * v3.y)) - v4.y) * f2) + (((-v1.y + (3.0f * v2.y)) - (3.0f * v3.y)) + v4.y) * f3);
		vResult.z = 0.5f*((((2.0f * v2.z) + (-v1.z + v3.z) * fStep) + ((((2.0f * v1.z) - (5.0f * v2.z)) + (4.0f * v3.z)) - v4.z) * f2) + (((-v1.z + (3.0f * v2.z)) - (3.0f * v3.z)) + v4.z) * f3);
		
		return vResult;		
	}

	public static Vector3 GetVector3Bezier3Curve(Vector3 v1, Vector3 v2,Vector3 v3, float fStep)
	{
		Vector3 vResult;
		
		float f2 = fStep*fStep;
		float f3 = 1-fStep;
		float f5 = f3 * f3;
		
		// (1-t)²·v1 + 2(1-t)t·v2 + t²·v3 starts at v1 and ends at v3. At t = 0.5 it gives 0.25 v1
		// + 0.5 v2 + 0.25 v3, so v2 pulls the curve without being reached.
		vResult.x = v1.x*f5+2.0f*v2.x*f3*fStep + v3.x*f2;	
		vResult.y = v1.y*f5+2.0f*v2.y*f3*fStep + v3.y*f2;
		vResult.z = v1.z*f5+2.0f*v2.z*f3*fStep + v3.z*f2;
		
		return vResult;		
	}
	
	public static float GetDistance(Vector3 v1, Vector3 v2)
	{
		float fX = v2.x - v1.x;
		float fY = v2.y - v1.y;
		float fZ = v2.z - v1.z;

		return Mathf.Sqrt( fX*fX + fY*fY + fZ*fZ );
	}

	public static float GetStepValue(float fStartValue, float fEndValue, float fStep)
	{
		float fResult = 0;
		// Equals start + (end - start) × fStep: start 10, end 4 and step 0.5 give 10 - 6 × 0.5 =
		// 7.
		float fLength = Mathf.Abs(fStartValue - fEndValue);
		fResult = fStartValue;

		if( fStartValue > fEndValue )
		{
			fResult += fLength * fStep * -1.0f;
		}
		else
		{
			fResult += fLength * fStep;
		}
		return fResult;
	}

	public static float GetRadian(float x1, float y1, float x2, float y2) 
	{ 
		//객체가 오른쪽, 객체가 위쪽일 때.
		float dX = x2-x1;
		float dY = y2-y1;
		
		// A dX of 0 is nudged to avoid division by zero, so straight up and straight down resolve
		// as if slightly to the right.
		if(dX == 0) dX = 0.000001f;
		
		float radin =Mathf.Atan(dY/dX); 
		// The result is measured clockwise from +Y: a target above gives 0, one to the right about
		// π/2, one to the left -π/2, and one below about π.
		if(dX < 0) radin += 3.141592f; 
		radin-=1.570796f; 
		return radin*-1;
	} 
	
	//아크 코탄젠트로 구한 라디안을 도로 변화
	public static float GetDegree( float dRadin ) 
	{ 
		// Wraps into [0, 360], so -π/2 gives 270; exactly 360 stays 360.
		float Degree = dRadin*180/3.141592f; 
		while(true) 
		{ 
			if(Degree < 0 ) Degree+=360; 
			else if(Degree>360) Degree-=360; 
			else break; 
		} 
		return Degree; 
	}

	//0 ~ 359도 범위로 제한(degree가 넘어가도 적용 되도록 수정)
	public static float GetDirection(float fDegree)
	{
		float fResult = fDegree;
		while(true) 
		{ 
			if( fResult < 0 ) fResult+=360; 
			else if( fResult > 360) fResult-=360; 
			else break;
		} 
		
		// Unlike GetDegree, 360 maps to 0, giving the range [0, 360); for example, 725 becomes 5.
		if(fResult == 360) fResult = 0;

		return fResult;
	}

	public static float GetDirectionAddCamDirection(float fDegree)
	{
		float fResult = fDegree + 270f;
		if(fResult < -180) fResult += 360f;
		if(fResult < 0) fResult += 360f;
		
		// Adds the main camera's yaw plus 90. With yaw 0, an input of 90 gives 450, which wraps to
		// 90, while an input of 0 gives exactly 360, which the loop keeps.
		fResult += Camera.main.transform.eulerAngles.y+90f; // 카메라

		// 360.f로 제한
		while(fResult > 360) fResult -= 360f;

		return fResult;
	}

	/// <summary>
	/// Builds digits least significant first and inserts a comma every third; e.g. 1234567 gives
	/// "1,234,567". A negative count gets its sign in front, e.g. -1234 gives "-1,234".
	/// </summary>
	public static string SetCountComma( int count )
	{
		if( count < 0 )
			return "-" + SetCountComma( -count );
		System.Collections.ArrayList _alNumber = new System.Collections.ArrayList();
		int _i = 0;
		int _j = 0;
		int _k = 0;
		string _str = string.Empty;
		string _resultStr = string.Empty;
		_j = 0;
		_k = count;
		do
		{
			// The do-while makes 0 still yield one digit, "0".
			_alNumber.Add( _k % 10 );
			_j ++;
			_k = _k / 10;
		}while( _k > 0 );
		
		for( _i = 0; _i < _j; _i ++ )
		{
			// Each digit is prepended, with a comma added before indices 3, 6, 9 and so on, so
			// commas fall between thousands groups.
			if( _i % 3 == 0 && _i != 0 )
			{
				_str = _alNumber[_i] + "," + _resultStr;
			}
			else
			{
				_str = _alNumber[_i] + _resultStr;
			}
			_resultStr = _str;
		}
		
		return _resultStr;
	}

	public static string EncodeTo64(string toEncode)
	{
        byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
        string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
        return returnValue;
	}
	
	public static string DecodeFrom64(string encodedData)
	{
		Debug.Log (encodedData.Length);
		// Throws FormatException when the text is not valid Base64.
		byte[] encodedDataAsBytes = System.Convert.FromBase64String (encodedData);
		string returnValue 		  = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
		return returnValue;
	}

	void Start () {
	}
	
	void Update () {
	}
}
