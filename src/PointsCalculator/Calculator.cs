/*
 * Asks the remote service what a wanted number of points costs and maps the XML reply to a
 * PointsResult.
 */
namespace BrilaRex.PointsCalculator;

using Models;

public class Calculator
{
    private readonly string _domain;
    private readonly string _specialApi;

    public Calculator(string domain, string specialApi)
    {
        _domain = domain;
        _specialApi = specialApi;
    }
    
    public PointsResult PointsCalculator(int requiredPoints)
    {
        // The int goes in unescaped because it holds only digits and maybe a minus sign, so 50
        // gives "...calcPointsPrice.php?return=xml&pointswant=50".
        var myUrl = $"{_domain}/{_specialApi}/calcPointsPrice.php?return=xml&pointswant={requiredPoints}";
        var result = Utility.CallApi(myUrl);
        var pointsResult = Utility.ToObject<PointsResult>(result);
        return pointsResult;
    }
}
