/*
 * Callback signatures for device connection events; only file copy progress and the IP address
 * callback carry data.
 */
namespace OpenNETCF.Desktop.Communication
{
	public delegate void RAPIFileCopyProgress( FileCopyProgressArgs args );
	public delegate void RAPIConnectedHandler();
	public delegate void ListenHandler();
	public delegate void AnswerHandler();
	public delegate void TerminatedHandler();
	public delegate void IPAddrHandler( int IP );
	public delegate void ActiveHandler();
	public delegate void InactiveHandler();
	public delegate void DisconnectHandler();
	public delegate void ErrorHandler();

}
