using Xunit;
using Xunit.Abstractions;
public class DebugTest : GameTest
{
    private readonly ITestOutputHelper output;
    public DebugTest(ITestOutputHelper output) { this.output = output; }
    [Fact]
    public void Temp()
    {
        Click("startBtnObj");
        System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
        Host.Wait(1300);
        output.WriteLine("HP " + People.HP + " sat " + People.satiety + " status " + People.additionalStatus + " ms " + sw.ElapsedMilliseconds);
        output.WriteLine(Host.Screen());
    }
}
