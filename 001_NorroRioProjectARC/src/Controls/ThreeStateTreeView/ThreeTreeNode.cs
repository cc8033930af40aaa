/*
 * Tree node that carries its own three-state check value, a change flag and an arbitrary item.
 * SetChildState pushes one state down to all ThreeTreeNode descendants. AutoSetParentState climbs
 * toward the root and sets each ancestor to the state ValidateCheckState derives from that
 * ancestor's children. Children that are plain TreeNodes are ignored by both walks.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls.ThreeStateTreeView{
    /// <summary>
    /// Checked here is a CheckState that hides the bool TreeNode.Checked. Code holding the node as
    /// a TreeNode therefore reads and sets the base check box, not this state.
    /// </summary>
    public class ThreeTreeNode : TreeNode{

        #region プロパティ宣言
        /// <summary>
        /// チェック状態格納プロパティ
        /// </summary>
        public CheckState Checked { get; set; }
        /// <summary>
        /// 項目設定変更フラグ
        /// </summary>
        public bool IsChangedConfig { get; set; }

        /// <summary>
        /// アイテム設定
        /// </summary>
        public object Item { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ThreeTreeNode() { this.InitializeProperty(); }
        /// <summary>
        /// ラベルテキスト指定コンストラクタ
        /// </summary>
        /// <param name="text">テキスト</param>
        public ThreeTreeNode(string text)
            : base(text) { this.InitializeProperty(); }
        /// <summary>
        /// シリアル化データ指定コンストラクタ
        /// </summary>
        /// <param name="serializationInfo">シリアル化情報</param>
        /// <param name="context">ストリーミングコンテキスト</param>
        protected ThreeTreeNode(SerializationInfo serializationInfo, StreamingContext context)
            : base(serializationInfo, context) { this.InitializeProperty(); }
        /// <summary>
        /// ラベルテキストと子ノード指定コンストラクタ
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <param name="children">子ノード</param>
        public ThreeTreeNode(string text, TreeNode[] children)
            : base(text, children) { this.InitializeProperty(); }
        /// <summary>
        /// ラベルテキスト、画像インデックス、選択画像インデックス指定コンストラクタ
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <param name="imageIndex">画像インデックス</param>
        /// <param name="selectedImageIndex">選択画像インデックス</param>
        public ThreeTreeNode(string text, int imageIndex, int selectedImageIndex)
            : base(text, imageIndex, selectedImageIndex) { this.InitializeProperty(); }
        /// <summary>
        /// ラベルテキスト、画像インデックス、選択画像インデックス、子ノード指定コンストラクタ
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <param name="imageIndex">画像インデックス</param>
        /// <param name="selectedImageIndex">選択画像インデックス</param>
        /// <param name="children">子ノード</param>
        public ThreeTreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children)
            : base(text, imageIndex, selectedImageIndex, children) { this.InitializeProperty(); }
        #endregion

        #region プロパティ初期化

        /// <summary>
        /// プロパティを初期化します。
        /// </summary>
        private void InitializeProperty()
        {
            // Every constructor, including the deserializing one, starts a node Checked, unchanged
            // and with no item.
            this.Checked = CheckState.Checked;
            this.IsChangedConfig = false;
            this.Item = null;
        }
        #endregion

        #region ノード状態更新
        /// <summary>
        /// ツリーノードのステータスを更新する
        /// この処理はツリービューの開始ノードに対して行います。
        /// </summary>
        /// <param name="state">チェックマーク状態</param>
        public void SetChildState(System.Windows.Forms.CheckState state)
        {

            // Only descendants are set, and this node's own Checked is left to the caller. A child
            // that is a plain TreeNode is skipped together with its whole subtree.
            foreach (var node in this.Nodes)
            {
                var childNode = node as ThreeTreeNode;
                if (childNode == null) continue;

                childNode.Checked = state;
                childNode.SetChildState(state);
            }
        }
        public void AutoSetParentState()
        {
            // A root node, or a parent that is a plain TreeNode, ends the climb with nothing
            // changed.
            if (this.Parent == null) return;

            var parent = this.Parent as ThreeTreeNode;
            // The parent holds this node among its children, so ValidateCheckState finds at least
            // one ThreeTreeNode child and the .Value read below never sees null.
            if (parent == null) return;

            //親ノードの状態をセットする
            parent.Checked = parent.ValidateCheckState().Value;

            //さらに逆順のスタックで親に対しても同じ処理を行う
            // (1段目からセットしてしまうと下記のように2段目の階層の親を1段目以降の初めて通った時の状況でセットしてしまう為
            //
            // １
            // ├─２
            // │　├─３
            // │　│　├─☆（auto stateでチェック）
            // │　│　├─☆
            // │　│　└─☆
            // │　└─☆
            // └─☆
            //
            parent.AutoSetParentState();
        }

        /// <summary>
        /// 自ノードの子ノードの状態をチェック
        /// </summary>
        /// <returns>子ノードの状態を考慮した親のステータス
        /// nullの場合は子ノードが１つも存在しない</returns>
        public System.Nullable<System.Windows.Forms.CheckState> ValidateCheckState()
        {
            // Leaf states decide the result: a child that has ThreeTreeNode children contributes
            // its computed state, and its own Checked is ignored. Example: leaves Checked and
            // Checked give Checked, while Checked and Unchecked give Indeterminate and the loop
            // stops at the second leaf.
            System.Nullable<System.Windows.Forms.CheckState> state = null;

            ///2つのフラグをセットする事で全ての状態を表します。
            ///0:false , 1:true , x:validate(検証を行わない
            bool hasTrue = false;
            bool hasFale = false;
            bool hasValidate = false;

            foreach (var node in this.Nodes)
            {
                var childNode = node as ThreeTreeNode;

                if (childNode != null)
                {

                    var nullablestate = childNode.ValidateCheckState();
                    var resultstate = nullablestate ?? childNode.Checked;

                    switch (resultstate)
                    {
                        case CheckState.Checked:
                            hasTrue = true;
                            break;

                        case CheckState.Unchecked:
                            hasFale = true;
                            break;

                        case CheckState.Indeterminate:
                            hasValidate = true;
                            break;

                        // Reached only for a CheckState value outside the three named ones, such
                        // as a cast integer.
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // The flags are only ever set, never cleared, so once Indeterminate is chosen
                    // it stays. Checked and Unchecked are each chosen only while the other two
                    // flags are still false.
                    if ((hasTrue && hasFale) || hasValidate)
                    {
                        //０xの状態、１xの状態、x0の状態、x1の状態。xxの状態
                        state = CheckState.Indeterminate;
                    }
                    else if (hasTrue && !hasFale && !hasValidate)
                    {
                        //10xの状態。表示はチェック
                        state = CheckState.Checked;
                    }
                    else if (!hasTrue && hasFale && !hasValidate)
                    {
                        //0x0の状態。表示は非チェック
                        state = CheckState.Unchecked;
                    }
                }

                // Further children cannot change an Indeterminate result, so the remaining ones
                // are not visited.
                if (state == CheckState.Indeterminate)
                {
                    //状態決定して終了
                    break;
                }
            }
            return state;

        }
        #endregion
    }
}
