/// <summary>
/// Holds one sample sentence with an integer id and a second text field, all three set together by
/// the constructor.
/// </summary>
public class GALLANEXSampleQuestionItem
{
	public string SampleSentence { get; set; }

	public string SampleSentencePhienAm { get; set; }

	public int SampleId { get; set; }

	public GALLANEXSampleQuestionItem(int sampleId, string sampleSentence, string sampleSentencePhienAm)
	{
		SampleId = sampleId;
		SampleSentence = sampleSentence;
		SampleSentencePhienAm = sampleSentencePhienAm;
	}
}
