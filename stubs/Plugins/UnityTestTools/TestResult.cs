// Stand-in for Unity Test Tools' TestResult: only the type, which ITestRunnerCallback names in its signatures.
namespace UnityTest
{
	public class TestResult
	{
	}
}
