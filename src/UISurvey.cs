/*
 * Runs a survey panel with up to five answer toggles. Each click handler records a 1-based answer.
 * OK sends the survey index and answer through NetModule, and the panel hides only on a successful
 * response.
 */
using UnityEngine;
using masquerade_netmodule;


public class UISurvey : MonoBehaviour {

    public UILabel LabelQuestion;
    public UIToggle[] BtnLongAnswers;
    public UILabel[] LongAnswers;

    /// <summary>
    /// 0 means no answer has been chosen yet; the click handlers set 1 to 5.
    /// </summary>
    byte _answerIndex = 0;
	int _surveyIndex = 0;

	public bool IsShow{
		get{
			return gameObject.activeSelf;
		}
	}


	public void Init(int surveyIndex)
	{
		gameObject.SetActive(false);
	}

	void showLongAnswers(SurveyData surveyData){
		LabelQuestion.text = surveyData.Question;
		// Toggles at or beyond surveyData.Count are hidden, so a Count of 3 shows three answers.
		// The switch fills at most five labels.
		for (int i = 0; i < LongAnswers.Length; ++i) {
			if( i >= surveyData.Count)
			{
				BtnLongAnswers[i].gameObject.SetActive(false);
			}
			else{
				BtnLongAnswers[i].gameObject.SetActive(true);
				switch(i)
				{
				case 0:	LongAnswers[i].text = surveyData.Answer1; break;
				case 1:	LongAnswers[i].text = surveyData.Answer2; break;
				case 2:	LongAnswers[i].text = surveyData.Answer3; break;
				case 3:	LongAnswers[i].text = surveyData.Answer4; break;
				case 4:	LongAnswers[i].text = surveyData.Answer5; break;
				}
			}
		}
	}

    public void OnClick_Long_Answer1(){
        _answerIndex = 1;
    }

    public void OnClick_Long_Answer2(){
        _answerIndex = 2;
    }

    public void OnClick_Long_Answer3(){
        _answerIndex = 3;
    }

    public void OnClick_Long_Answer4(){
        _answerIndex = 4;
    }

    public void OnClick_Long_Answer5(){
        _answerIndex = 5;
    }

    /// <summary>
    /// Nothing is sent without a chosen answer. A null response or a nonzero mResult leaves the
    /// panel open.
    /// </summary>
    public void OnClick_OK(){
        if (_answerIndex == 0)
            return;
        
        masquerade_netmodule.Res_General_SetSurveyInfo res = NetModule.General_SetSurveyInfo(_surveyIndex, _answerIndex);
		if (res == null || res.mResult != 0) {
			return;
		}
		gameObject.SetActive (false);
    }
}
