/*
 * Keylock driver: add or remove data listeners, enable or disable the device for each listener,
 * and get or set the current key position.
 */
namespace com.privato.upos.keylock.io
{

	public interface BaseKeylockHookDriver
	{
		void AddKeylockDataListener(KeylockDataListener objKeylockDataListener);
		void RemoveKeylockDataListener(KeylockDataListener objKeylockDataListener);
		void EnableDevice(KeylockDataListener objKeylockDataListener);
		void DisableDevice(KeylockDataListener objKeylockDataListener);
		int GetCurrentKeyPosition();
		void SetCurrentKeyPosition(int iCurrentKeyPosition);
	}
}
