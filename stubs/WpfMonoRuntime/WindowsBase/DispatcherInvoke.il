    // Test-time stand-in, added to Mono's own WindowsBase (WindowsBase.targets): Mono's Dispatcher has no Invoke(Action).
    // There is no message loop under test, so the action runs at once on the calling thread.
    .method public hidebysig instance void Invoke (class [mscorlib]System.Action callback) cil managed
    {
	.maxstack 8
	ldarg.1
	callvirt instance void class [mscorlib]System.Action::Invoke()
	ret
    }
