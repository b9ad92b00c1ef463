namespace GarvaTia
{
    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    public delegate void DoRegisterCompletedEventHandler(object sender, DoRegisterCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    public delegate void DoUnRegisterCompletedEventHandler(object sender, DoUnRegisterCompletedEventArgs e);
}
