/*
 * Adds nothing to the base result; mResult alone reports the outcome.
 */
namespace masquerade_netmodule
{
    public class Res_General_SetSurveyInfo : ResBase
    {
    }
}
