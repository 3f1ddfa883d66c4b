/*
 * Subscribes a user to a mailing list. submitBttnPress starts a coroutine that reads first name,
 * last name and email from the first three inputs and checks the email. It then sends a
 * listSubscribe request with XML output and shows the outcome in a feedback label. The submit
 * button is disabled while a request is pending and enabled again when the request ends or the
 * email is rejected. isloaded ends the wait loop, and resetForm clears it so later submissions
 * loop again.
 */
using UnityEngine;
using System.Collections;

public class MailChimp : MonoBehaviour {
	public static MailChimp instance;
	
	public UILabel FeedbackLBL;
	public UIButton SubmitBTTN;
	
	public UIInput[] allInputs;
	
	private bool isloaded = false;
	
	private int failCNT = 0;
	
	private string apiKey = "YOUR_MAILCHIMP_API_KEY";
	private string listID = "YOUR_MAILCHIMP_LIST_ID";
	
	public void Awake(){
		instance = this;	
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
			
	}
	
	public void submitBttnPress(){
			StartCoroutine("SubmitInfo");
	}
	
	IEnumerator SubmitInfo(){
		Debug.Log("sending Data?");
		FeedbackLBL.text = "Sending…";
		
		string firstName = allInputs[0].value;
		string lastName = allInputs[1].value;
		string email = allInputs[2].value;
		
		if(validEmail(email))
		{
			// Blocks repeat submissions until resetForm or the request-error branch enables the
			// button again.
			SubmitBTTN.isEnabled = false;
			
			string send_url = "https://us3.api.mailchimp.com/1.2/?output=xml";
			send_url+="&method=listSubscribe&apikey="+apiKey;
			// Each user value is URL-escaped so spaces or ampersands cannot break the query
			// string.
			send_url+="&id="+listID+"&email_address="+WWW.EscapeURL(email);
			send_url+="&merge_vars[FNAME]="+WWW.EscapeURL(firstName);
			send_url+="&merge_vars[LNAME]="+WWW.EscapeURL(lastName);
			
			WWW www = new WWW(send_url);
			// Yielding the request resumes once it finishes, so isDone is expected on the first
			// pass; failCNT only counts passes where it is not.
			while (!isloaded)
	       {
				yield return www;
				if (www.isDone)
				{
				   Debug.Log(www.text);
				   if (!string.IsNullOrEmpty(www.error))
				   {
					   // The request failed, so nothing was subscribed: the form keeps its entries.
					   FeedbackLBL.text = "Could not reach the newsletter. Please try again.";
					   SubmitBTTN.isEnabled = true;
					   yield break;
				   }
				   isloaded = true;
				   resetForm(ScrubErrorCode(www.text));
				} 
				else{
					failCNT++;
				}
			}
		}
		else{
			showErrors();
		}
	}
	
	
	bool validEmail(string inputEmail){
    	
    	if(inputEmail.IndexOf(" ")>=0)
		{
			return false;
		}
    
		
   	string[] mailCheckArray = inputEmail.Split('@');

    if (mailCheckArray.Length == 2 && mailCheckArray[0].Length != 0 && mailCheckArray[1].Length != 0)
    {
      string checkDot = mailCheckArray[1];

      string[] dotCheckArray = checkDot.Split('.');
      if (dotCheckArray.Length >= 2)
      {
			
        for (int i = 0; i < dotCheckArray.Length; i++)
        {
          if (dotCheckArray[i].Length < 1)
          {
            return false;
          }
        }

        string domainCheck = dotCheckArray[dotCheckArray.Length - 1];
        if (domainCheck.Length < 2)
        {
          return false;
        }
      }
      else
      {
        return false;
      }
    }
    else
    {
      return false;
    }

    return true;
  }
	
	void resetForm(string pResponse){
		
		StopCoroutine("SubmitInfo");
		
		SubmitBTTN.isEnabled = true;	
		for(int i=0;i<allInputs.Length;i++)
		{
			allInputs[i].value="";
		}
		
		FeedbackLBL.text = pResponse;
		isloaded = false;
	}
	
	void showErrors(){
		FeedbackLBL.text = "Invalid email address.";
		SubmitBTTN.isEnabled = true;		
	}
	
	/// <summary>
	/// When the reply contains an error array, returns the first error element's text, cut before "
	/// &amp;lt;" if that appears; otherwise returns the confirmation prompt.
	/// </summary>
	string ScrubErrorCode(string inSTR){
		
		string outSTR = "Please check your email to confirm your subscription.";
		if(inSTR.IndexOf("type=\"array\">")>0)
		{
			string tempSTR = inSTR.Substring(inSTR.IndexOf("<error")+1);
			int msgStart = tempSTR.IndexOf(">")+1;
			string tempSTR2 = tempSTR.Substring(msgStart,tempSTR.IndexOf("</error>")-msgStart);
			
			if(tempSTR2.IndexOf(" &lt;")>0)
			{
				tempSTR=tempSTR2.Substring(0,tempSTR2.IndexOf(" &lt;"));
				tempSTR2=tempSTR;
			}
			
			outSTR=tempSTR2;
		}
		
		
		return outSTR;
	}

}
