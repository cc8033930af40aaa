/*
 * Holds one pressed key and checks it against registered finish keys, each flagged as commit or
 * not; callers set or clear the key, then read IsFinishKey and IsCommit.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls
{
	class FinishKeyDetector
	{
		/// <summary>
		/// Maps each finish key to whether it commits.
		/// </summary>
		Dictionary<Keys, bool> _finishKeys;

		public FinishKeyDetector()
		{
			this.Key = Keys.None;
			_finishKeys = new Dictionary<Keys, bool>();
		}

		public Keys Key
		{
			get;
			private set;
		}

		public void AddFinishKey(Keys key, bool isCommit = true)
		{
			// Adding a key again overwrites its flag instead of throwing.
			_finishKeys[key] = isCommit;
		}

		public void SetTargetKey(Keys key)
		{
			this.Key = key;
		}

		public void ClearTargetKey()
		{
			this.Key = Keys.None;
		}

		public bool IsTargetEmpty()
		{
			return Key == Keys.None;
		}

		/// <summary>
		/// キー押下状態が終了へ入っているかどうかを取得します
		/// </summary>
		public bool IsFinishKey
		{
			get
			{
				return _finishKeys.ContainsKey(this.Key);
			}
		}

		/// <summary>
		/// 押下キーがコミットかどうかを返します
		/// </summary>
		/// <returns>コミットする場合はTrueが戻ります</returns>
		public bool IsCommit
		{
			get
			{
				// An unregistered key returns false instead of throwing.
				if (!_finishKeys.ContainsKey(Key))
				{
					return false;
				}

				return _finishKeys[Key];
			}
		}
	}
}
