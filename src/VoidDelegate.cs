/// <summary>
/// Parameterless callback that returns nothing.
/// </summary>
public delegate void VoidDelegate();
