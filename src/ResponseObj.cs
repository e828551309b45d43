/*
 * Generic reply wrapper: a numeric status, the content as a string, and an error message and error
 * code, the code also held as text. No parsing happens here; callers interpret the content
 * themselves.
 */
using UnityEngine;

public class ResponseObj 
{

	public ResponseObj()
	{
		
	}
	
	string ErrorMessage;
	
	public string errorMessage
	{
		get{
			return ErrorMessage;
		}
		set
		{
			ErrorMessage = value;
		}
	}
	
	
	int Status;
	
	public int status
	{
		get{
			return Status;
		}
		set
		{
			Status = value;
		}
	}
	
	string Content;
	
	public string content
	{
		get{
			return Content;
		}
		set
		{
			Content = value;
		}
	}

	string ErrorCode;
	
	public string errorCode
	{
		get{
			return ErrorCode;
		}
		set
		{
			ErrorCode = value;
		}
	}
}
