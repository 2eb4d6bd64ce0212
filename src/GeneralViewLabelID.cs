/// <summary>
/// Language table ids of the general dialog texts: the exit question and its two answers.
/// </summary>
public enum GeneralViewLabelID
{
    ID_10 = 10,
    ID_11 = 11,
    ID_12 = 12
}
