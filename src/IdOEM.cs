/// <summary>
/// Partner branding of the program.
/// The numbers are the controller's OEM codes, shared with the controller stand-in.
/// </summary>
public enum IdOEM {
	OEM_NONE = 0,
	OEM_MIROFEN = 1,
	OEM_VALLATRA = 2,
	OEM_PELBETEC_LIGHTING = 3
}
