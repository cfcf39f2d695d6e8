using Xunit;

// WinForms under Mono/Xvfb and the shared Config.ini in the test folder don't bear test classes running at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
