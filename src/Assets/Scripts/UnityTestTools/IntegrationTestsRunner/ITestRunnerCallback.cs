using System.Collections.Generic;

// See Wiki for details on how to work with this script. http://wiki.unity3d.com/index.php?title=IntegrationTest
namespace UnityTest.IntegrationTestRunner
{
	public interface ITestRunnerCallback
	{
		void RunStarted(string platform, List<TestResult> testsToRun);
		void RunFinished(List<TestResult> testResults);
		void TestStarted(TestResult test);
		void TestFinished(TestResult test);
		void TestRunInterrupted(List<TestResult> testsNotRun);
	}
}
