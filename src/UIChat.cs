/*
 * Runs a chat panel with normal, guild and whisper tabs, plus notice and item-gain feeds. Server
 * chat records become colored, wrapped display lines kept in one list per feed, and recycled
 * scroll panels read those lists through index delegates. ShowChat sets up the inputs, fetches the
 * channel and notices, and reopens the last tab. Incoming records are queued by
 * GetMessageByNetModule, and Update moves one per frame into the lists through the Create builders
 * and insertListChatDetail. Outgoing text passes the spam and length checks in
 * OnSubmit_SendMessage before a synchronous request. Clicking a line fetches a profile into a
 * shared field that the friend, whisper, block and profile buttons read, and a language filter is
 * stored in PlayerPrefs and copied into the chat request object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using masquerade_netmodule;


//UIChat 패널을 책임지는 객체. UIScrollChatLabel 객체의 표시관리
public class UIChat : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key for the enabled chat languages, stored as comma-terminated SystemLanguage
	/// names such as "Korean,English,".
	/// </summary>
	const string KEY_MULTI_LANGUAGE = "Key_Multi_Language";

	#region inspector

	/// <summary>
	/// Notice panels show _listNotice, the item panel shows _listItemGain, and chat panels show the
	/// current tab's list in _listChat. Normal panels serve only TAB_NORMAL, while the Whisper
	/// panels serve both the guild and whisper tabs.
	/// </summary>
	[SerializeField]
	private UIDraggableRecyclePanelExtensions _dragPanelNormalNotice;  //공지사항의 드레그앤드랍 패널

	[SerializeField]
	private UIDraggableRecyclePanelExtensions _dragPanelNormalItem;  //아이템획득의 드래그앤드랍 패널

	[SerializeField]
	private UIDraggableRecyclePanelExtensions _dragPanelNormalChat;  //일반/귓말 채팅의 드래그앤드랍 패널

	[SerializeField]
	private UIDraggableRecyclePanelExtensions _dragPanelWhisperNotice;  //공지사항의 드레그앤드랍 패널

	[SerializeField]
	private UIDraggableRecyclePanelExtensions _dragPanelWhisperChat;  //일반/귓말 채팅의 드래그앤드랍 패널

	/// <summary>
	/// Full-size panel for detail mode; it shows notices, item gains or current-tab chat according
	/// to _typeDetail.
	/// </summary>
	[SerializeField]
	private UIDraggableRecyclePanelExtensions _dragPanelDetail;  //디테일 정보의 드래그앤드랍 패널

	/// <summary>
	/// After showDetail or hideDragAreaDetail runs, exactly one of these three areas is active.
	/// </summary>
	[SerializeField]
	private GameObject _goDragAreaNormal;  //일반의 드래그앤드랍 영역

	[SerializeField]
	private GameObject _goDragAreaWhisper;  //귓속말의 드래그앤드랍 영역

	[SerializeField]
	private GameObject _goDragAreaDetail;  //디테일 정보의 드래그앤드랍 영역




	[SerializeField]
	private UIToggle _uiToggleNormal;  //일반텝 토글 

	[SerializeField]
	private UIToggle _uiToggleGuild;  //문파텝 토글 

	[SerializeField]
	private UIToggle _uiToggleWhisper;  //귓속말텝 토글 

	[SerializeField]
	private NSUIBadgeButton _uiBadgeButtonGuild;  //문파 채팅 뱃지

    [SerializeField]
    private NSUIBadgeButton _uiBadgeButtonWhisper;  //귓속말 채팅 뱃지

    /// <summary>
    /// Shows the channel number through format string 111402; OnSubmit_EnterChannel parses this
    /// field's value as a long.
    /// </summary>
    [SerializeField]
	private UIInput _inputChannel;  //인풋

	[SerializeField]
	private UIInput _inputChat;  //인풋

	/// <summary>
	/// Whisper target name, active only on the whisper tab; string 101009 is its placeholder value,
	/// and checkWhisperUserName treats it as no target.
	/// </summary>
	[SerializeField]
	private UIInput _inputWhisperUser;  //인풋

    [SerializeField]
    private UILabel _lblStateSymbol;  //상태 심볼 설명

    [SerializeField]
    private GameObject _goStateSymbol;  //상태 심볼

    [SerializeField]
    private GameObject _goUserInfo;  //유저 정보

    [SerializeField]
    private UISprite _sprCharClass;  //유저 캐릭터 사진

    [SerializeField]
    private UISprite _sprCharClassFrame;  //유저 캐릭터 프레임

    [SerializeField]
    private UILabel _lblNickName;  //유저명

    [SerializeField]
    private UILabel _lblGuildName;  //문파명

    /// <summary>
    /// Language selector, opened by OnClick_MultiLanguage and closed by OnClick_ExitMultiLanguage.
    /// </summary>
    [SerializeField]
    private GameObject _goMultiLanguage;  //언어 선택창

    [SerializeField]
    private UIDraggableRecyclePanel _draggableMultiLanguage;  //언어 선택의 드래그앤드랍 패널

    #endregion

    #region item

    /// <summary>
    /// Hidden label cloned by createTempLabel and used only to measure how text wraps; while it is
    /// null, no text is split.
    /// </summary>
    private UILabel _lblTemp;  //행 분리용 라벨

    /// <summary>
    /// Zero means the channel is not known yet, which makes ShowChat ask the server for it.
    /// </summary>
    private long _curChannelID;  //입장 중이던 채널

    /// <summary>
    /// Called with true by OnClick_Exit when the panel closes.
    /// </summary>
    private DelegateBool _deleFinish;  //종료 델리게이트

    public float IntervalChatUpdate = 2f;  //채팅 갱신정보 업데이트 시간
    /// <summary>
    /// Reused for every notice fetch; only mLanguage is rewritten per call.
    /// </summary>
    private masquerade_netmodule.Req_Chat_GetNoticeMessage _reqGetNoticeMessage = new masquerade_netmodule.Req_Chat_GetNoticeMessage();
    /// <summary>
    /// Created lazily by GetReq_Chat_GetMessage. SetMainChatLanguage and OnClick_ExitMultiLanguage
    /// dereference it, so that call must come first.
    /// </summary>
    private masquerade_netmodule.Req_Chat_GetMessage _reqChatGetMessage;

    /// <summary>
    /// Starts at zero, so a send within CHAT_INPUT_LIMIT_TIME seconds of startup gets the wait
    /// notice.
    /// </summary>
    private float _saveTimeSendMessage;  //마지막으로  보낸 채팅 시간

    /// <summary>
    /// Sliding window of recent send times, oldest at index 0, holding at most
    /// CHAT_BAN_LIMIT_COUNTPERSEC entries.
    /// </summary>
    private List<float> _listSendMessageTime;  //보낸 메시지의 시간

    /// <summary>
    /// Counts consecutive sends identical to _oldMessage; any different text resets it.
    /// </summary>
    private int _repeatMessageCount;  //한 문장을 도배하고 있는 체크

    /// <summary>
    /// Values 2, 4 and 8 are cast to a byte and sent as the message type in sendMessageByNetModule.
    /// None has no list in _listChat, so indexing _listChat with it throws.
    /// </summary>
    public enum TabType
    {
        None = 0,
        TAB_NORMAL = 2,
        TAB_GUILD = 4,
        TAB_WHISPER = 8,
    }

    /// <summary>
    /// Starts on the normal tab and is kept between ShowChat calls.
    /// </summary>
    private TabType _curTabType = TabType.TAB_NORMAL;  //현재 열려있는 탭타입

    public TabType CurTabType { get { return _curTabType; } }

    private List<ChatDetailInfo> _listNotice = new List<ChatDetailInfo>();  //공지사항 리스트

    private List<ChatDetailInfo> _listItemGain = new List<ChatDetailInfo>();  //아이템 획득 리스트

    /// <summary>
    /// Awake fills this with one list per real tab; because chat lines are inserted at the head,
    /// index 0 holds the newest line.
    /// </summary>
    private Dictionary<TabType, List<ChatDetailInfo>> _listChat = new Dictionary<TabType, List<ChatDetailInfo>>();  //채팅 리스트

    /// <summary>
    /// Set far in the past so the 30-second block check passes at startup.
    /// </summary>
    private float _blockChatStartTime = -1000f;  //채팅 차단 시작시간

    private string _oldMessage = string.Empty;  //이전 메시지

    /// <summary>
    /// FIFO of received records waiting for Update, which takes one per frame.
    /// </summary>
    private List<masquerade_netmodule.ChatInfo> _listChatInfo = new List<masquerade_netmodule.ChatInfo>();  //채팅 인포 리스트

    /// <summary>
    /// Scratch buffer for wrapped segments; insertListChatDetail clears it before each use.
    /// </summary>
    private List<string> _listContent = new List<string>();  //여러줄 리스트 임시 객체

    /// <summary>
    /// Only filters records that arrive later in addMessageByNetModule; lines already in the lists
    /// stay, and the list lives only in this component's memory.
    /// </summary>
    private List<long> _listBlockUser = new List<long>();  //클라이언트에서만 차단하고 있는 UserIdx 리스트
    
    /// <summary>
    /// Once a list holds this many entries, insertListChatDetail removes its tail entry before
    /// adding.
    /// </summary>
    [SerializeField]
    private int _saveLineCount = 500;  //보관해야 하는 라인수

    private bool _isDragAreaDetail;  //상세정보의 드래그엔드롭 영역 활성화 여부

    private bool _isOnClickChatItem;  //채팅 아이템을 클릭했을경우 클릭체크

    /// <summary>
    /// Values match showDetail and initDragDetail: 1 is notices, 2 is item gains and 3 is
    /// current-tab chat. updateDragChat and updateDragItemGain reuse it to rebuild the detail
    /// panel.
    /// </summary>
    private int _typeDetail = 1;  //상세정보의 타입, 공지사항 = 1, 아이템획득 = 2, 채팅정보 = 3

    /// <summary>
    /// Last profile fetched by showUserInfo. The friend, whisper, block and profile buttons read
    /// mOtherUserInfo from it, so they need a successful fetch first.
    /// </summary>
    private masquerade_netmodule.Res_General_GetOtherUserInfo _seveUserInfo;  //유저 정보를 갱신하거나 표현해야 할때 임시 저장할 객체

    /// <summary>
    /// Thirteen entries built by resetListMultiLanguage; IsOn marks each language requested for
    /// chat.
    /// </summary>
    private List<MultiLanguage> _listMultiLanguage;  //멀티 랭귀지 리스트

    #endregion

    #region system

    /// <summary>
    /// Drops the references to serialized widgets and nulls the entries of the notice and item-gain
    /// lists before releasing the lists.
    /// </summary>
    private void OnDestroy()
    {
        _dragPanelNormalNotice = null;
        _dragPanelNormalItem = null;
        _dragPanelNormalChat = null;
        _dragPanelWhisperNotice = null;
        _dragPanelWhisperChat = null;
        _dragPanelDetail = null;
        _goDragAreaNormal = null;
        _goDragAreaWhisper = null;
        _goDragAreaDetail = null;
        _uiToggleNormal = null;
        _uiToggleGuild = null;
        _uiToggleWhisper = null;
        _uiBadgeButtonGuild = null;
        _uiBadgeButtonWhisper = null;
        _inputChannel = null;
        _inputChat = null;
        _inputWhisperUser = null;
        _lblStateSymbol = null;
        _goStateSymbol = null;
        _goUserInfo = null;
        _sprCharClass = null;
        _lblNickName = null;
        _lblGuildName = null;
        if (_listNotice != null)
        {
            for (int i = 0; i < _listNotice.Count; ++i)
                _listNotice[i] = null;
        }
        _listNotice = null;
        if (_listItemGain != null)
        {
            for (int i = 0; i < _listItemGain.Count; ++i)
                _listItemGain[i] = null;
        }
        _listItemGain = null;
        _listChat = null;
        if (_listChat != null)
        {
            foreach (var item in _listChat)
            {
                if (item.Value == null)
                    continue;
                for (int i = 0; i < item.Value.Count; ++i)
                    item.Value[i] = null;
            }
        }
        _lblTemp = null;
    }

    /// <summary>
    /// 채팅 리스트 초기화
    /// </summary>
    private void Awake()
    {
		// Each tab except None gets its own list here. delegate_Chat, initDragChat and the message
		// handlers index _listChat by tab, so any new tab value needs a list added here too.
		List<ChatDetailInfo>
		normalInfo = new List<ChatDetailInfo>();
		_listChat.Add(TabType.TAB_NORMAL, normalInfo);

		List<ChatDetailInfo>
		guildInfo = new List<ChatDetailInfo>();
		_listChat.Add(TabType.TAB_GUILD, guildInfo);

		List<ChatDetailInfo>
		whisperInfo = new List<ChatDetailInfo>();
		_listChat.Add(TabType.TAB_WHISPER, whisperInfo);

        // Builds the measuring label before any message can be inserted, because
        // insertListChatDetail depends on it for wrapping.
        createTempLabel();
    }

    #endregion

    #region main

	/// <summary>
	/// 채팅 보여주기
	/// </summary>
	/// <param name="deleFinish">Dele finish.</param>
    public void ShowChat(DelegateBool deleFinish = null)
    {
        // Stored so OnClick_Exit can report the close to whoever opened the panel.
        _deleFinish = deleFinish;

        //인풋 기본값 설정, 기본값으로 번역
        _inputChannel.defaultText = DataMgr.Inst.GetStringNameData(111403);
        _inputChat.value = string.Empty;
        _inputChat.defaultText = DataMgr.Inst.GetStringNameData(111410);
        // The whisper target starts as the placeholder string, which checkWhisperUserName rejects
        // as no target.
        _inputWhisperUser.value = DataMgr.Inst.GetStringNameData(101009);

        //심볼 비활성
        _goStateSymbol.SetActive(false);

        //유저 정보 비활성
        _goUserInfo.SetActive(false);

        // The whisper list is empty only before the first ShowChat, so this block runs once. One
        // blank end-marker entry of type 0 is shared by the item-gain list and all three chat
        // lists, and the panels are initialised to those counts.
        if (_listChat[TabType.TAB_WHISPER].Count <= 0)
        {
            //끝 표시
            ChatDetailInfo chatInfo = CreateChatDetailInfo(0, -1, 
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNormal, string.Empty);
            _listItemGain.Insert(0, chatInfo);
            _listChat[TabType.TAB_NORMAL].Insert(0, chatInfo);
            _listChat[TabType.TAB_GUILD].Insert(0, chatInfo);
            _listChat[TabType.TAB_WHISPER].Insert(0, chatInfo);

            _dragPanelNormalItem.Init(_listItemGain.Count, delegate_ItemGain);
            _dragPanelNormalNotice.Init(_listNotice.Count, delegate_Notice);
            _dragPanelWhisperNotice.Init(_listNotice.Count, delegate_Notice);
            _dragPanelNormalChat.Init(_listChat[TabType.TAB_NORMAL].Count, delegate_Chat);
            _dragPanelWhisperChat.Init(_listChat[TabType.TAB_WHISPER].Count, delegate_Chat);
        }

		// The channel is fetched from the server only while unknown; otherwise the stored ID is
		// just shown again.
		if (_curChannelID == 0)
			getChannelIDByNetModule();
		else
			_inputChannel.value = string.Format(DataMgr.Inst.GetStringNameData(111402), _curChannelID.ToString());

        // Notices are fetched again on every open and replace _listNotice.
        getNoticeMessageByNetModule();

        // Reopens whichever tab was open last, which also rebuilds the panels and leaves detail
        // mode.
        TabType saveTab = _curTabType;
        _curTabType = TabType.None;
        onClick_TabOnPanel(saveTab);
    }

	/// <summary>
	/// 닫기
	/// </summary>
    public void OnClick_Exit()
    {
        // Notifies the opener before the panel is deactivated.
        if (_deleFinish != null)
            _deleFinish(true);
        gameObject.SetActive(false);
    }

    #endregion




    #region tab

	/// <summary>
	///일반 채널
	/// </summary>
    public void OnClick_TabNormal()
    {
        onClick_TabOnPanel(TabType.TAB_NORMAL);
    }

	/// <summary>
	/// 문파 채널
	/// </summary>
    public void OnClick_TabGuild()
    {
        onClick_TabOnPanel(TabType.TAB_GUILD);
    }

	/// <summary>
	///귓말 채널
	/// </summary>
    public void OnClick_TabWhisper()
    {
        onClick_TabOnPanel(TabType.TAB_WHISPER);
    }

    /// <summary>
    /// 탭 열기
    /// </summary>
    /// <param name="tabType"></param>
    private void onClick_TabOnPanel(TabType tabType)
    {
        // The tab is set first because each init and hide helper below branches on _curTabType.
        _curTabType = tabType;

        //심볼 활성여부
        _goStateSymbol.SetActive(_curTabType == TabType.TAB_GUILD || _curTabType == TabType.TAB_NORMAL);

        //유저이름 활성여부
        _inputWhisperUser.gameObject.SetActive(_curTabType == TabType.TAB_WHISPER);

        // Symbol text is set only for the normal and guild tabs; the whisper tab hides the symbol,
        // so its text is left as it was.
        if (_curTabType == TabType.TAB_NORMAL)
        {
            _lblStateSymbol.text = DataMgr.Inst.GetStringNameData(111301);
        }
        else if (_curTabType == TabType.TAB_GUILD)
        {
            _lblStateSymbol.text = DataMgr.Inst.GetStringNameData(102004);
        }

        //드래그 구조 초기화
        initDragChat();
        // The chat and notice panels are rebuilt for the new tab's list sizes; the item-gain panel
        // is rebuilt only for the normal tab, below.
        initDragNotice();

        //토글
        if (_curTabType == TabType.TAB_NORMAL)
        {
            _uiToggleNormal.value = true;
            initDragNormalItem();
        }
        else if (_curTabType == TabType.TAB_GUILD)
        {
            _uiToggleGuild.value = true;
            // Opening the guild or whisper tab clears that tab's badge through GameUIMgr.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ClearBadgeGuildChat();
        }
        else if (_curTabType == TabType.TAB_WHISPER)
        {
            _uiToggleWhisper.value = true;
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ClearBadgeWhisperChat();
        }

        //드래그 영역 가리기
        hideDragAreaDetail();
    }

    #endregion

    #region message



	/// <summary>
	/// 메시지 보내기
	/// </summary>
    public void OnSubmit_SendMessage()
    {
        // Checks run in this order, and any failure returns without sending: placeholder text,
        // empty input, minimum interval, length over 100, whisper target, 30-second block,
        // repeated text, then burst rate.
        if (_inputChat.value.Equals(DataMgr.Inst.GetStringNameData(111410)))
            return;
        
        if (string.IsNullOrEmpty(_inputChat.value))
            return;
        
        // Example with CHAT_INPUT_LIMIT_TIME 3: after a send at 10.0 s, a try at 12.5 s gets the
        // wait notice, and one at 13.0 s passes.
        if (Time.time - _saveTimeSendMessage < DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_INPUT_LIMIT_TIME))
        {
            addListNormalByAlarm(string.Format(DataMgr.Inst.GetStringNameData(111412), DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_INPUT_LIMIT_TIME)));
            return;
        }
        // Length is counted in UTF-16 code units, so 100 is the cap on typed characters.
        if (_inputChat.value.Length > 100)
        {
            addListNormalByAlarm(DataMgr.Inst.GetStringNameData(111411));
            return;
        }

        //귓말 체크
        string mWhisperUserName = string.Empty;
        // A whisper is sent only when the target name passes checkWhisperUserName, which shows its
        // own message box when it fails.
        if (_curTabType == TabType.TAB_WHISPER)
        {
            if (!checkWhisperUserName())
                return;

            mWhisperUserName = _inputWhisperUser.value;
        }

        //30초간 채팅 차단
        if (Time.time - _blockChatStartTime < 30f)
        {
            // A block started by the repeat or burst checks below rejects every send for 30
            // seconds.
            addListNormalByAlarm(DataMgr.Inst.GetStringNameData(111420));
            return;
        }

        // _oldMessage changes only after a successful send, so rejected attempts are never
        // compared.
        if (_oldMessage == _inputChat.value)
        {
            _repeatMessageCount++;
        }
        else
        {
            _repeatMessageCount = 0;
        }

        // Example with CHAT_BAN_LIMIT_COUNT 3: sending "hi" four times in a row gives counts 0, 1,
        // 2 and 3. The fourth is not sent and starts the 30-second block.
        if (_repeatMessageCount >= DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_BAN_LIMIT_COUNT))
        {
            _blockChatStartTime = Time.time;
            _repeatMessageCount = 0;
            return;
        }

        //보낸 메시지 리스트에 추가
        if (_listSendMessageTime == null)
            _listSendMessageTime = new List<float>();
        // When the window is full, the oldest time is dropped and the new oldest is compared with
        // now. Example with limit 5 and CHAT_BAN_LIMIT_SECOND 10: with times 1, 2, 3, 4, 5 and a
        // send at 8, time 1 is dropped and 8 - 2 = 6 < 10, so chat is blocked and 8 is not
        // recorded.
        if (_listSendMessageTime.Count >= DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_BAN_LIMIT_COUNTPERSEC))
        {
            _listSendMessageTime.RemoveAt(0);

            if (Time.time - _listSendMessageTime[0] < DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_BAN_LIMIT_SECOND))
            {
                _blockChatStartTime = Time.time;
                return;
            }
        }
        _listSendMessageTime.Add(Time.time);

        // Sends synchronously; nothing is added to the local lists here.
        sendMessageByNetModule(_inputChat.value, mWhisperUserName);

        _oldMessage = _inputChat.value;
        _inputChat.value = string.Empty;
        // Recorded only after a send, for the interval check at the top.
        _saveTimeSendMessage = Time.time;
    }

	/// <summary>
	/// 채팅 리스트에 추가, 긴급 타입
	/// </summary>
	/// <param name="message">Message.</param>
    private void addListNormalByAlarm(string message)
    {
        // Alarm lines always go to the normal tab without wrapping, while updateDragChat refreshes
        // only the current tab's panel.
        ChatDetailInfo info = new ChatDetailInfo();
        info.Content = Text.Str(encodeAlpha(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextAlarm), message);
        _listChat[TabType.TAB_NORMAL].Insert(0, info);

        updateDragChat();
    }

	/// <summary>
	/// 귓말 대상자 체크
	/// </summary>
	/// <returns><c>true</c>, if whisper user name was checked, <c>false</c> otherwise.</returns>
    private bool checkWhisperUserName()
    {
        // Empty input, or input that contains placeholder 101009, counts as no target: the field
        // is reset to the placeholder and a message box is shown.
        if (string.IsNullOrEmpty(_inputWhisperUser.value) || _inputWhisperUser.value.Contains(DataMgr.Inst.GetStringNameData(101009)))
        {
            _inputWhisperUser.value = DataMgr.Inst.GetStringNameData(101009);

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Text.Str(DataMgr.Inst.GetStringNameData(101001)), MODAL_TYPE.OK, null);
            return false;
        }
        else if (_inputWhisperUser.value.Length < 2 || 10 < _inputWhisperUser.value.Length)
        {
            // Names shorter than 2 or longer than 10 characters are rejected with message box
            // 101002.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Text.Str(DataMgr.Inst.GetStringNameData(101002)), MODAL_TYPE.OK, null);
            return false;
        }
        return true;
    }

	/// <summary>
	/// 유저 선택
	/// </summary>
	public void OnSubmit_WhisperUserName()
    {
        // Entering the player's own name is ignored with no message.
        if (string.Equals(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, _inputWhisperUser.value))
            return;
        
        checkWhisperUserName();
    }

	/// <summary>
	/// 채널 입력
	/// </summary>
    public void OnSubmit_EnterChannel()
    {
        long lChatID = 0;
        // A value that does not parse as a long, such as text left from the format string,
        // restores the current channel display and sends nothing.
        if (!long.TryParse(_inputChannel.value, out lChatID))
        {
            _inputChannel.value = string.Format(DataMgr.Inst.GetStringNameData(111402), _curChannelID.ToString());
            return;
        }

        // On success, the channel ID the server returns becomes current, not lChatID.
        enterChannelByNetModule(lChatID);
    }

    #endregion




    #region detail

	/// <summary>
	/// 상세정보 보여주기, 통합
	/// </summary>
	 private void showDetail(int type)
	{
		// Stored so later updates rebuild the detail panel from the same source list.
		_typeDetail = type;

		//드래그 영역 활성화
		_goDragAreaNormal.SetActive(false);
		// Both tab areas are hidden while the detail area shows the chosen list at full size.
		_goDragAreaWhisper.SetActive(false);
		_goDragAreaDetail.SetActive(true);

		initDragDetail (type);

		// While this is true, updateDragChat and updateDragItemGain refresh the detail panel
		// instead of the tab panels.
		_isDragAreaDetail = true;
	}

	/// <summary>
	/// 상세정보 공지사항 선택
	/// </summary>
	public void OnClick_ShowDetailNotice()
	{
		showDetail (1);
	}

	/// <summary>
	/// 상세정보 아이템획득 선택
	/// </summary>
	public void OnClick_ShowDetailItemGain()
	{
		showDetail (2);
	}

	/// <summary>
	/// 상세정보 채팅정보 선택
	/// </summary>
	public void OnClick_ShowDetailChat()
	{
		showDetail (3);
	}

	/// <summary>
	/// 상세정보 닫기
	/// </summary>
	public void OnClick_HideDetail()
	{
		// Restores the tab area, then rebuilds the chat panel and, on the normal tab, the item
		// panel, since updates went only to the detail panel while detail mode was on.
		hideDragAreaDetail ();
		initDragChat ();
		if (_curTabType == TabType.TAB_NORMAL) {
			initDragNormalItem ();
		}
	}

	/// <summary>
	/// 상세정보 드래그 영역 안보이게 하기
	/// </summary>
	private void hideDragAreaDetail()
	{
		//드래그 영역 비활성화
		_goDragAreaNormal.SetActive(_curTabType == TabType.TAB_NORMAL);
		// The guild and whisper tabs both use the whisper area.
		_goDragAreaWhisper.SetActive(_curTabType != TabType.TAB_NORMAL);
		_goDragAreaDetail.SetActive(false);

		_isDragAreaDetail = false;
	}

    #endregion




    #region net

    /// <summary>
    /// 공지사항 얻기
    /// </summary>
    private void getNoticeMessageByNetModule()
    {
        // The notice request carries only the current UI language.
        _reqGetNoticeMessage.mLanguage = Singleton<LocalizeMgr>.Inst.LocalizeLanguage.ToString();
        Res_Chat_GetNoticeMessage res = NetModule.GetNoticeMessageByChat(_reqGetNoticeMessage);
        // A null response is treated as a lost connection, and a nonzero mResult is shown as a
        // server error; the other request methods below follow the same pattern.
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        // Cleared only after a successful response, so a failed fetch keeps the old notices.
        _listNotice.Clear();
        if (res.mNotice.Count > 0)
        {
            for (int i = 0; i < res.mNotice.Count; ++i)
            {
                ChatDetailInfo chatInfo = CreateChatDetailInfo(301, 111407, 
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNotice, res.mNotice[i].mMessage);
                // Inserting each notice at the head reverses server order, so notices A, B, C end
                // up as C, B, A. The panel is initialised again after every notice.
                _listNotice.Insert(0, chatInfo);

                initDragNotice();
            }
        }
    }

    /// <summary>
    /// 채팅 메시지 얻기
    /// </summary>
    public void GetMessageByNetModule(ref List<masquerade_netmodule.ChatInfo> mChatList)
    {
        // Takes a new batch only when the previous one is fully drained; otherwise the caller's
        // list is left untouched.
        if (_listChatInfo.Count > 0)
            return;
        
        for (int i = 0; i < mChatList.Count; ++i)
        {
            _listChatInfo.Add(mChatList[i]);
        }

        // Clears the caller's list through the ref so the same records are not handed over twice.
        mChatList.Clear();
    }

    /// <summary>
    /// 채팅 액티브 상태에서 얻어진 수신 메시지 추가
    /// </summary>
    void Update()
    {
        // Handles at most one record per frame, so a batch of N records takes N frames to appear.
        // Unity calls Update only while the panel is active.
        if (_listChatInfo.Count > 0)
        {
            addMessageByNetModule(_listChatInfo[0]);
            _listChatInfo.RemoveAt(0);
        }
    }

    /// <summary>
    /// 채팅 메시지 추가
    /// </summary>
    /// <param name="chatInfo"></param>
    private void addMessageByNetModule(masquerade_netmodule.ChatInfo chatInfo)
    {
        //차단한 사용자
        if (_listBlockUser.Contains(chatInfo.mUserIdx))
            return;

        //시스템 메시지는 클라이언트에서 처리
        if (chatInfo.mChatType == 302)
        {	
			// Type 302 is shown as a system message and never stored in any list.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Text.Str(chatInfo.mUserName," : ", chatInfo.mMessage));
            return;
        }

        // Set to false by the cases that refresh their own panels instead of the chat panel.
        bool updatedDragPanelChat = true;

        switch (chatInfo.mChatType)
        {
            case 1:  //채팅
                {
                    // Normal chat passes the banned-word filter and goes into the normal tab, with
                    // the underlined sender name in place of {0}.
                    var detail = CreateChatDetailInfo(chatInfo.mChatType, 111404,
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNormal,
                        DataMgr.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage), chatInfo.mUserName, chatInfo.mUserIdx);
                    insertListChatDetail(_listChat[TabType.TAB_NORMAL], detail, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNormal);
                }
                break;
            case 101:  //문파
                {
                    // Guild chat goes only into the guild tab list.
                    var detail = CreateChatDetailInfo(chatInfo.mChatType, 111405,
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextGuild,
                        DataMgr.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage), chatInfo.mUserName, chatInfo.mUserIdx);
                    insertListChatDetail(_listChat[TabType.TAB_GUILD], detail, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextGuild);
                }
                break;
            case 201:  //귓속말 보냈을 때
                {
                    var detail = CreateChatDetailInfo(chatInfo.mChatType, 111406,
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextWhisper,
                        DataMgr.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage), chatInfo.mUserName, chatInfo.mUserIdx);
                    // Here {0} holds the underlined mUserName and {1} becomes the player's own
                    // name; the line goes to both the normal and whisper lists.
                    detail.Content = detail.Content.Replace("{1}", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
                    insertListChatDetail(_listChat[TabType.TAB_NORMAL], detail, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextWhisper);
                    insertListChatDetail(_listChat[TabType.TAB_WHISPER], detail, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextWhisper);
                }
                break;
            case 202:  //귓속말 받았을 때
                {
                    // A received whisper also goes to both lists; a null detail is skipped.
                    var detail = CreateChatDetailInfoForWhisper(chatInfo, 
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextWhisper);
                    if (detail != null)
                    {
                        insertListChatDetail(_listChat[TabType.TAB_NORMAL], detail, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextWhisper);
                        insertListChatDetail(_listChat[TabType.TAB_WHISPER], detail, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextWhisper);
                    }
                }
                break;
            case 301:  //공지사항
                {
                    var detail = CreateChatDetailInfo(chatInfo.mChatType, 111407,
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNotice,
                        chatInfo.mMessage, chatInfo.mUserName, chatInfo.mUserIdx);
                    // Notices skip the banned-word filter and are appended at the tail, unlike the
                    // head inserts used for chat.
                    insertListChatDetail(_listNotice, detail, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNotice, false);

                    initDragNotice();

                    updatedDragPanelChat = false;
                }
                break;
            case 401:  //장비 획득
                {
                    // An item-gain line is dropped when parsing returns null, but the item panel
                    // is refreshed either way.
                    var detail = CreateChatDetailInfoForEquipment(chatInfo, 
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextEquip);
                    if (detail != null)
                        insertListChatDetail(_listItemGain, detail, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextEquip);

                    updateDragItemGain();
                    updatedDragPanelChat = false;
                }
                break;
            // Unknown types add nothing but still reach updateDragChat.
            default:
                break;
        }

        if (updatedDragPanelChat)
            updateDragChat();
    }

	/// <summary>
	/// 장비 획득 액션 메시지 받았을 때, argCount 개, Req 단어에 ','가 들어가지 않았는지 주의할것. 
	/// </summary>
	public static int[] GetSplitByGainItem(string content, int argCount)
    {
        // Example: "12,345,6" with argCount 3 gives [12, 345, 6]. Extra fields are ignored, fewer
        // than argCount or any negative value returns null, and a non-numeric field makes
        // int.Parse throw FormatException.
        string[] resultList = content.Split(',');

        //신뢰성 체크
        if (resultList.Length < argCount)
            return null;

        int[] indexs = new int[argCount];

        for (int i = 0; i < argCount; ++i)
        {
            indexs[i] = int.Parse(resultList[i]);

            if (indexs[i] < 0)
                return null;
        }

        return indexs;
    }

    /// <summary>
    /// 메시지 보내기
    /// </summary>
    /// <param name="mMessage"></param>
    private void sendMessageByNetModule(string mMessage, string mWhisperUserName)
    {
        masquerade_netmodule.Req_Chat_SendMessage req = new masquerade_netmodule.Req_Chat_SendMessage();
        // The TabType value (2, 4 or 8) is the message type; the whisper target is empty except on
        // the whisper tab.
        req.mType = (byte)_curTabType;
        req.mLanguage = Singleton<LocalizeMgr>.Inst.LocalizeLanguage.ToString();
        req.mMessage = mMessage;
        req.mWhisperUserName = mWhisperUserName;

        masquerade_netmodule.Res_Chat_SendMessage res = NetModule.SendMessageByChat(req);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }
    }

    /// <summary>
    /// 채덜 입장중이던 아이디 얻기
    /// </summary>
    private void getChannelIDByNetModule()
    {
        Res_Chat_GetChannelID res = NetModule.GetChannelIDByChat();
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        // Stored only on success, so a failure leaves _curChannelID at 0 and the next ShowChat
        // asks again.
        _curChannelID = res.mChannelID;
        _inputChannel.value = string.Format(DataMgr.Inst.GetStringNameData(111402), res.mChannelID.ToString());

        //채널정보 추가
        addListEnterChannel(_curChannelID);
    }

    /// <summary>
    /// 채널에 입장할때 채팅창에 정보 추가
    /// </summary>
    /// <param name="mChannel"></param>
    private void addListEnterChannel(long mChannelID)
    {
        ChatDetailInfo info = new ChatDetailInfo();
        // Example: if string 111413 read "Channel {0}" and the ID were 7, the line would be the
        // alarm color tag followed by "Channel 7".
        info.Content = Text.Str(encodeAlpha(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextAlarm), DataMgr.Inst.GetStringNameData(111413));
        info.Content = info.Content.Replace("{0}", mChannelID.ToString());
        _listChat[TabType.TAB_NORMAL].Insert(0, info);

        updateDragChat();
    }

    /// <summary>
    /// 채널 입장하기
    /// </summary>
    private void enterChannelByNetModule(long channelID)
    {
        Res_Chat_EnterChannel res = NetModule.EnterChannelByChat(channelID);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        // The ID the server reports is shown in the channel input and announced in the normal tab.
        _curChannelID = res.mEnterChannelID;
        _inputChannel.value = string.Format(DataMgr.Inst.GetStringNameData(111402), _curChannelID.ToString());

        //채널정보 추가
        addListEnterChannel(_curChannelID);
    }

	/// <summary>
	/// 문파 채팅 뱃지 설정
	/// </summary>
	/// <param name="count">Count.</param>
	public void SetGuildChatBadge(int count)
    {
        _uiBadgeButtonGuild.SetBadgeCount(count);
    }

	/// <summary>
	/// 귓속말 채팅 뱃지 설정
	/// </summary>
	/// <param name="count">Count.</param>
    public void SetWhisperChatBadge(int count)
    {
        _uiBadgeButtonWhisper.SetBadgeCount(count);
    }

    #endregion




    #region parsing

	/// <summary>
	/// 채당하는 리스트에 대상 객체 삽입
	/// </summary>
    private void insertListChatDetail(List<ChatDetailInfo> list, ChatDetailInfo detailInfo, UnityEngine.Color color, bool insertHead = true)
    {
        // Only one entry is removed per call, but a wrapped message can add several. For example,
        // at 500 entries a three-segment message removes 1 and adds 3, giving 502.
        if (list.Count >= _saveLineCount)
        {
            //ex) list.Count 200 > _lineCount 200
            //200번째 리스트 객체를 지움
            list.RemoveAt(list.Count - 1);
        }

        _listContent.Clear();

        string strMessage = detailInfo.Content;
        // checkMultiLine splits on newlines and measured width, and adds at least one segment for
        // any input, so _listContent[0] exists.
        checkMultiLine(strMessage, ref _listContent);

        strMessage = _listContent[0];
        // The original object is stored unchanged as the first entry; only the extra segments
        // become copies, whose content is the segment text with the color tag in front.
        if (insertHead)
            list.Insert(0, detailInfo);
        else
            list.Add(detailInfo);

        // With head insertion, each segment goes to index 0 after the one before it, so a
        // three-segment message ends with segment 3 at index 0 and the original at index 2.
        for (int i = 1; i < _listContent.Count; ++i)
        {
            ChatDetailInfo detailInfo2 = copyChatDetailInfo(detailInfo);
            detailInfo2.Content = Text.Str(encodeAlpha(color), _listContent[i]);
            if (insertHead)
                list.Insert(0, detailInfo2);
            else
                list.Add(detailInfo2);
        }
    }

	/// <summary>
	/// 매개변수의 정보로 객체 복사
	/// </summary>
    private ChatDetailInfo copyChatDetailInfo(ChatDetailInfo info)
    {
        // Copies only the type, content, user index and item ID; UserName and ListPosNumber are
        // not carried over.
        ChatDetailInfo detailInfo = new ChatDetailInfo();
        detailInfo.mChatType = info.mChatType;
        detailInfo.Content = info.Content;
        detailInfo.UserIdx = info.UserIdx;
        detailInfo.ItemID = info.ItemID;

        return detailInfo;
    }

	/// <summary>
	/// 타입에 따른 데이터로부터 획득하는, 채팅 디테일 정보 객체
	/// </summary>
	/// <returns>The chat detail info.</returns>
	/// <param name="mChatType">M chat type.</param>
	/// <param name="stringID">String I.</param>
	/// <param name="color">Color.</param>
	/// <param name="message">Message.</param>
	/// <param name="userName">User name.</param>
	/// <param name="userIdx">User idx.</param>
	public static ChatDetailInfo CreateChatDetailInfo(short mChatType, int stringID, Color color, string message, string userName = "", long userIdx = 0)
	{
		//메시지 객체 만들기
		ChatDetailInfo detailInfo = new ChatDetailInfo();
		// Content joins the color tag, the template from stringID and the message, in that order;
		// {0} is then swapped for the underlined user name and its span recorded. Example: white,
		// template "{0}: " and name "Bob" give "[FFFFFFFF][u]Bob[/u]: " plus the message, with
		// span (10, 20).
		detailInfo.mChatType = mChatType;
		detailInfo.UserIdx = userIdx;
		detailInfo.UserName = userName;
		detailInfo.Content = Text.Str(encodeAlpha(color), DataMgr.Inst.GetStringNameData(stringID), message);

		//특정 스트링 타입 저장
		SetStringPosNumber(ref detailInfo, userName, "{0}");

		return detailInfo;
	}

	/// <summary>
	/// 타입에 따른 데이터로부터 획득하는, 채팅 디테일 정보 객체 귓속말
	/// </summary>
	/// <returns>The chat detail info for whisper.</returns>
	/// <param name="chatInfo">Chat info.</param>
	public static ChatDetailInfo CreateChatDetailInfoForWhisper(masquerade_netmodule.ChatInfo chatInfo, Color textColor)
	{
		//메시지 객체 만들기
		ChatDetailInfo detailInfo = new ChatDetailInfo();
		detailInfo.mChatType = chatInfo.mChatType;
		detailInfo.UserIdx = chatInfo.mUserIdx;
		detailInfo.UserName = chatInfo.mUserName;
		// Uses template 111406, the same as sent whispers, but here {0} becomes the player's own
		// name without underline and {1} becomes the underlined sender.
		detailInfo.Content = Text.Str(encodeAlpha(textColor), DataMgr.Inst.GetStringNameData(111406),
			DataMgr.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage));

		//받는 사람을 내 이름으로 설정
		detailInfo.Content = detailInfo.Content.Replace("{0}",
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);

		//특정 스트링 타입 저장
		SetStringPosNumber(ref detailInfo, chatInfo.mUserName, "{1}");

		return detailInfo;
	}

	/// <summary>
	/// 타입에 따른 데이터로부터 획득하는, 채팅 디테일 정보 객체 장비
	/// </summary>
	/// <returns>The chat detail info for equipment.</returns>
	/// <param name="chatInfo">Chat info.</param>
	public static ChatDetailInfo CreateChatDetailInfoForEquipment(masquerade_netmodule.ChatInfo chatInfo, Color textColor)
	{
		// The message must hold three comma-separated integers: a string ID for the template, an
		// equipment table ID, and a reforge ID that also serves as the level when no reforge data
		// exists.
		int[] mParseIndex = GetSplitByGainItem(chatInfo.mMessage, 3);
		if (mParseIndex == null)
			return null;
		
		EquipItemData mEquipData = DataMgr.Inst.GetEquipItemData(mParseIndex[1]);
		if (mEquipData != null)
		{
			//메시지 객체 만들기
			string message = DataMgr.Inst.GetStringNameData(mParseIndex[0]);
			if (string.IsNullOrEmpty(message))
				return null;
			
			// The template must contain {0}, {1} and {2}, which receive the colored user name, the
			// item name colored by star level, and the level.
			if (!message.Contains("{0}") || !message.Contains("{1}") || !message.Contains("{2}"))
				return null;

			if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption == null || ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorByStarLv == null)
				return null;

            ChatDetailInfo detailInfo = new ChatDetailInfo();
			
			//강화 정보 있는지 파악
			ReforgeData mReData = DataMgr.Inst.GetReforgeData(mParseIndex[2]);
			if (mReData != null)
			{
                // Out-of-range grades fall back to 1, the first color; with five star colors, a
                // grade of 7 or 0 uses ColorByStarLv[0].
                int starGrade = mEquipData.StarGrade;
                if (starGrade <= 0 || starGrade > ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorByStarLv.Length)
                    starGrade = 1;

                detailInfo.Content = string.Format(message,
                    Text.Str(encodeAlpha(textColor), chatInfo.mUserName),
                    Text.Str(encodeAlpha(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorByStarLv[starGrade - 1]),
					DataMgr.Inst.GetStringNameData(mEquipData.StringIndex), encodeAlpha(textColor)),
                    Text.Str(encodeAlpha(textColor), mReData.Level)
				);
			}
			else
			{
                // Without reforge data, the third field both picks the color and is shown as the
                // level, again falling back to 1 when outside 1..ColorByStarLv.Length.
                int mLevel = mParseIndex[2];
				if (mLevel <= 0 || mLevel > ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorByStarLv.Length)
                    mLevel = 1;
                detailInfo.Content = string.Format(message,
                    Text.Str(encodeAlpha(textColor), chatInfo.mUserName),
                    Text.Str(encodeAlpha(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorByStarLv[mLevel - 1]),
					DataMgr.Inst.GetStringNameData(mEquipData.StringIndex), encodeAlpha(textColor)),
                    Text.Str(encodeAlpha(textColor), mLevel)
				);
			}

            //액션 정보 갱신, 타입, 장비 테이블 인덱스, 획득자 
            detailInfo.mChatType = chatInfo.mChatType;
            detailInfo.UserIdx = chatInfo.mUserIdx;
            detailInfo.UserName = chatInfo.mUserName;
            // ItemID keeps the equipment table ID.
            detailInfo.ItemID = mParseIndex[1];

            //문자열 액션 활성영역 추가
            detailInfo.ListPosNumber.Add(new Vector2(0, 0));
            detailInfo.ListPosNumber.Add(new Vector2(0, detailInfo.Content.Length));

            return detailInfo;
		}

        return null;
	}

    /// <summary>
    /// 특정 위치 찾아 태그 삽입
    /// </summary>
    /// <param name="detailInfo"></param>
    /// <param name="val"></param>
    /// <param name="arg"></param>
    public static void SetStringPosNumber(ref ChatDetailInfo detailInfo, string val, string arg)
    {
        // The span comes from the first occurrence of arg, found before replacement. Every
        // occurrence is replaced but only the first is recorded. If arg is missing, IndexOf gives
        // -1 and the span becomes (-1, val.Length - 1).
        val = Text.Str("[u]", val, "[/u]");
        int index = detailInfo.Content.IndexOf(arg);
        detailInfo.Content = detailInfo.Content.Replace(arg, val);
        // The end uses the wrapped length, so the span includes the [u] and [/u] tags.
        detailInfo.ListPosNumber.Add(new Vector2(index, index + val.Length));
    }

    /// <summary>
    /// 컬러 태그 생성
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static string encodeAlpha(Color color)
    {
        // Builds an RRGGBBAA tag from the four channels, each scaled from 0..1 to 0..255, rounded
        // and clamped. Example: Color(1, 0.5, 0, 1) gives "[FF8000FF]", because 0.5 × 255 = 127.5
        // rounds to 128, which is 0x80.
        string colorTag = "[";
        int channel = 0;
        for (int i = 0; i < 4; i++)
        {
            channel = Mathf.Clamp(Mathf.RoundToInt(color[i] * 255f), 0, 255);
            channel &= 255;
            colorTag = Text.Str(colorTag, channel.ToString("X2"));
        }
        colorTag = Text.Str(colorTag, "]");
        return colorTag;
    }

    #endregion




    #region drag scroll create

    /// <summary>
    /// 드래그 패널 갱신
    /// </summary>
    private void initDragNotice()
    {
        // The guild and whisper tabs share the whisper notice panel; the view moves to index Count
        // - 1, the last notice.
        if (_curTabType == TabType.TAB_NORMAL)
        {
            _dragPanelNormalNotice.Init(_listNotice.Count, delegate_Notice);
            _dragPanelNormalNotice.ViewItemByIndex(_listNotice.Count - 1);
        }
        else if (_curTabType == TabType.TAB_WHISPER || _curTabType == TabType.TAB_GUILD)
        {
            _dragPanelWhisperNotice.Init(_listNotice.Count, delegate_Notice);
            _dragPanelWhisperNotice.ViewItemByIndex(_listNotice.Count - 1);
        }
    }

	/// <summary>
	/// 드래그 패널 갱신 일반 아이템 획득
	/// </summary>
	private void initDragNormalItem()
    {
        _dragPanelNormalItem.Init(_listItemGain.Count, delegate_ItemGain);
    }

    /// <summary>
    /// 드래그 패널 갱신
    /// </summary>
    private void initDragChat()
    {
        if (_curTabType == TabType.TAB_NORMAL)
        {
            // The panel is sized to the current tab's list, and delegate_Chat reads that same
            // list, so both must follow _curTabType.
            _dragPanelNormalChat.Init(_listChat[_curTabType].Count, delegate_Chat);
        }
        else if (_curTabType == TabType.TAB_WHISPER || _curTabType == TabType.TAB_GUILD)
        {
            _dragPanelWhisperChat.Init(_listChat[_curTabType].Count, delegate_Chat);
        }
    }

	/// <summary>
	/// 드래그 패널 갱신
	/// </summary>
	private void initDragDetail(int type)
    {
		// Any type other than 1, 2 or 3 leaves the detail panel untouched.
		switch (type) {
		case 1:
			_dragPanelDetail.Init (_listNotice.Count, delegate_Notice);
			break;
		case 2:
			_dragPanelDetail.Init (_listItemGain.Count, delegate_ItemGain);
			break;
		case 3:
			_dragPanelDetail.Init (_listChat[_curTabType].Count, delegate_Chat);
			break;
		}
    }

	/// <summary>
	/// 드래그 패널 갱신
	/// </summary>
	private void updateDragChat()
    {
		// Outside detail mode, a tab panel is initialised again only when its Tail item exists and
		// its index lies within ListView; otherwise the new line waits in the list until the next
		// init. In detail mode, the detail panel is refreshed instead, whatever its source.
		if (!_isDragAreaDetail) {
			if (_curTabType == TabType.TAB_NORMAL) {
				if (_dragPanelNormalChat.Tail != null && _dragPanelNormalChat.Tail.Index <= _dragPanelNormalChat.ListView.Count - 1)
					_dragPanelNormalChat.Init (_listChat [_curTabType].Count, delegate_Chat);
			} else if (_curTabType == TabType.TAB_WHISPER || _curTabType == TabType.TAB_GUILD) {
				if (_dragPanelWhisperChat.Tail != null && _dragPanelWhisperChat.Tail.Index <= _dragPanelWhisperChat.ListView.Count - 1)
					_dragPanelWhisperChat.Init (_listChat [_curTabType].Count, delegate_Chat);
			}
		} else {
			if (_dragPanelDetail.Tail != null && _dragPanelDetail.Tail.Index <= _dragPanelDetail.ListView.Count - 1)
				initDragDetail (_typeDetail);
		}
    }

	/// <summary>
	/// 드래그 패널 갱신 일반 아이템 획득
	/// </summary>
	private void updateDragItemGain()
    {
		// Same rule for the item feed; in detail mode the detail panel is rebuilt from
		// _typeDetail, even when it shows something other than item gains.
		if (!_isDragAreaDetail) {
			if (_dragPanelNormalItem.Tail != null && _dragPanelNormalItem.Tail.Index <= _dragPanelNormalItem.ListView.Count - 1)
				initDragNormalItem ();
		} else {
			if (_dragPanelDetail.Tail != null && _dragPanelDetail.Tail.Index <= _dragPanelDetail.ListView.Count - 1)
				initDragDetail (_typeDetail);
		}
    }

	/// <summary>
	/// 채팅 프리팹에 데이터 설정하는 델리게이트
	/// </summary>
	private void delegate_Chat(UIListItem item, int index)
    {
        // Slots past the end of the list are hidden so spare recycled items show nothing; a slot
        // without UIScrollChatLabel is left as it is.
        if (index >= _listChat[_curTabType].Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollChatLabel chatLabel = item.Target.GetComponent<UIScrollChatLabel>();
        if (chatLabel == null)
            return;

        chatLabel.gameObject.SetActive(true);
        chatLabel.Init(this, _listChat[_curTabType][index]);
    }

	/// <summary>
	/// 일반 아이템 획득 프리팹에 데이터 설정하는 델리게이트
	/// </summary>
	private void delegate_ItemGain(UIListItem item, int index)
    {
        // Same slot handling as delegate_Chat, reading _listItemGain.
        if (index >= _listItemGain.Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollChatLabel chatLabel = item.Target.GetComponent<UIScrollChatLabel>();
        if (chatLabel == null)
            return;

        chatLabel.gameObject.SetActive(true);
        chatLabel.Init(this, _listItemGain[index]);
    }

	/// <summary>
	///공지사항 프리팹에 데이터 설정하는 델리게이트
	/// </summary>
	private void delegate_Notice(UIListItem item, int index)
    {
        // Same slot handling as delegate_Chat, reading _listNotice.
        if (index >= _listNotice.Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIScrollChatLabel chatLabel = item.Target.GetComponent<UIScrollChatLabel>();
        if (chatLabel == null)
            return;

        chatLabel.gameObject.SetActive(true);
        chatLabel.Init(this, _listNotice[index]);
    }

    #endregion




    #region event button

	/// <summary>
	/// 채팅목록 클릭하여 유저 프로파일 오픈
	/// </summary>
	/// <param name="index">Index.</param>
    public void OnClickChatItem(int index, int itemIndex, short mChatType)
    {
        // Profiles open only in the lobby; elsewhere the click is ignored.
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() == false)
            return;

        ChatDetailInfo chatDetailInfo = null;
        // The list is chosen by the line's chat type, and index must point into that list; for
        // chat types it refers to the current tab's list.
        switch (mChatType)
        {
            case 201:  //귓속말 보냈을 때
            case 202:  //귓속말 받았을 때
            case 1:  //채팅
                chatDetailInfo = _listChat[_curTabType][index];
                break;
            case 301:  //공지사항
                chatDetailInfo = _listNotice[index];
                break;
            case 401:  //장비 획득
                chatDetailInfo = _listItemGain[index];
                break;
            default:
                break;
        }

        if (chatDetailInfo == null)
            return;

        //본인 제외
        if (string.Equals(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName, chatDetailInfo.UserName))
            return;

        // Guards against re-entry while the requests below run; it is cleared again before the
        // method returns.
        if (_isOnClickChatItem)
            return;

        _isOnClickChatItem = true;

        // itemIndex 0 opens the in-panel profile; any other value fetches the same profile and
        // then goes straight to the detail popup, which also closes the chat panel.
        if (itemIndex == 0)
        {
            //프로필
            showUserInfo(chatDetailInfo);
        }
        else
        {
            //바로 귓속말
            showUserInfo(chatDetailInfo);
            OnClick_UserInfo();
        }

        _isOnClickChatItem = false;
    }

	/// <summary>
	/// 유저 정보 비활성화
	/// </summary>
    public void OnClick_ExitUserInfo()
    {
        _goUserInfo.SetActive(false);
    }

    /// <summary>
    /// 유저 정보 활성화
    /// </summary>
    private void showUserInfo(ChatDetailInfo chatDetailInfo)
    {
        // The info box is hidden first, so a failed fetch leaves it closed and _seveUserInfo keeps
        // the previous user.
        OnClick_ExitUserInfo();

        masquerade_netmodule.Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(chatDetailInfo.UserIdx);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        _goUserInfo.SetActive(true);
        _lblNickName.text = Text.Str("Lv ", res.mOtherUserInfo.mLevel, " ", res.mOtherUserInfo.mUserName);
        _lblGuildName.text = string.Empty;

        PCData tInfo = DataMgr.Inst.GetPCData(res.mOtherUserInfo.mCharID);
        // The portrait uses the character class from the PC table entry for mCharID, and the frame
        // comes from mBadgeID.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass, tInfo.CharacterClass);
        GameUIMgr.SetFrameAndFace(res.mOtherUserInfo.mBadgeID, ref _sprCharClassFrame);
        
        if (_seveUserInfo == null)
            _seveUserInfo = new masquerade_netmodule.Res_General_GetOtherUserInfo();
        // Kept for the friend, whisper, block and profile buttons, which all read this response.
        _seveUserInfo = res;
    }

	/// <summary>
	/// 유저 정보내 친구 요청
	/// </summary>
	public void OnClick_RequestFriend()
    {
		OnClick_ExitUserInfo();	
		// Asks for confirmation; the request runs in resultRequestFriendMsgBox only on OK.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(DataMgr.Inst.GetStringNameData(111505),
			_seveUserInfo.mOtherUserInfo.mUserName), MODAL_TYPE.OKCANCEL, resultRequestFriendMsgBox);
    }

    /// <summary>
    /// 친구 요청
    /// </summary>
    /// <param name="result"></param>
    void resultRequestFriendMsgBox(MSGBOX_RESULT result)
    {
        if(result == MSGBOX_RESULT.OK)
        {
            // Uses _seveUserInfo as it stands when the box is confirmed.
            masquerade_netmodule.ResBase res = NetModule.Friend_RequestLink(_seveUserInfo.mOtherUserInfo.mUserIdx);
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
            }

            if (res.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
            }
        }
    }

	/// <summary>
	/// 유저 정보내 내 귓말
	/// </summary>
	public void OnClick_Whisper()
    {
        OnClick_ExitUserInfo();
        // Switches to the whisper tab first, which activates the target field, then fills it and
        // focuses the chat input.
        onClick_TabOnPanel(TabType.TAB_WHISPER);
		_inputWhisperUser.value = _seveUserInfo.mOtherUserInfo.mUserName;
		_inputChat.isSelected = true;
	}

	/// <summary>
	/// 유저 정보내 프로필 보기
	/// </summary>
	public void OnClick_UserInfo()
    {
        // Outside the lobby, only a system message is shown.
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() == false)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(DataMgr.Inst.GetStringNameData(111421));
            return;
        }

        OnClick_ExitUserInfo();
        // Closing the chat panel also fires _deleFinish(true) before the popup opens.
        OnClick_Exit();
		if (_seveUserInfo != null)
        {
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo",
                new object[] { _seveUserInfo.mOtherUserInfo });
        }
	}

    /// <summary>
    /// 유저 차단
    /// </summary>
    public void OnClick_BlockUser()
    {
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(DataMgr.Inst.GetStringNameData(111504),
            _seveUserInfo.mOtherUserInfo.mUserName), MODAL_TYPE.OKCANCEL, resultBlockUserMsgBox);
    }

    /// <summary>
    /// 유저 차단
    /// </summary>
    /// <param name="result"></param>
    void resultBlockUserMsgBox(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.OK)
        {
            // Only this component's in-memory list grows; blocking the same user again adds a
            // duplicate entry.
            _listBlockUser.Add(_seveUserInfo.mOtherUserInfo.mUserIdx);    
        }
    }

	/// <summary>
	/// 아이템 보기
	/// </summary>
    private void showItemInfo(int index)
    {
        // Reads the current tab's list, shows the tooltip, then closes the chat panel.
        ChatDetailInfo detailInfo = _listChat[_curTabType][index];
        if (GlobalFunction.GetItemType(detailInfo.ItemID) != ITEMTYPE.EQUIPMENT)
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipItemSimpleInfo(0, detailInfo.ItemID, 1);
        else
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipItemSimpleInfo(0, detailInfo.ItemID, 1);

        OnClick_Exit();
    }

    #endregion

    #region MultiLanguage

    /// <summary>
    /// 언어 정하기
    /// </summary>
    /// <returns></returns>
    public masquerade_netmodule.Req_Chat_GetMessage GetReq_Chat_GetMessage()
    {
        // Built once: the saved languages are loaded, the current UI language goes first, and each
        // enabled language not already listed follows. Later calls return the same object
        // unchanged. Example: with the UI in English and Korean and English saved, the list is
        // ["English", "Korean"].
        if (_reqChatGetMessage == null)
        {
            _reqChatGetMessage = new masquerade_netmodule.Req_Chat_GetMessage();
            deviceLoadMultiLanguage();
            _reqChatGetMessage.mLanguage.Add(Singleton<LocalizeMgr>.Inst.LocalizeLanguage.ToString());
            for (int i = 0; i < _listMultiLanguage.Count; ++i)
            {
                if (_listMultiLanguage[i].IsOn == false)
                    continue;

                string systemLanguageStr = _listMultiLanguage[i].SystemLanguage.ToString();
                if (_reqChatGetMessage.mLanguage.Contains(systemLanguageStr))
                    continue;
                _reqChatGetMessage.mLanguage.Add(_listMultiLanguage[i].SystemLanguage.ToString());
            }
        }

        return _reqChatGetMessage;
    }

    /// <summary>
    /// 기본 언어를 메인로비 언어로 설정
    /// </summary>
    public void SetMainChatLanguage()
    {
        // Resets both the request and the checkboxes to the UI language alone; the PlayerPrefs
        // value is not changed here.
        _reqChatGetMessage.mLanguage.Clear();
        _reqChatGetMessage.mLanguage.Add(Singleton<LocalizeMgr>.Inst.LocalizeLanguage.ToString());

        resetListMultiLanguage();

        // If the UI language is not one of the thirteen entries, only the request carries it and
        // no checkbox is turned on.
        MultiLanguage mMultiLanguage = _listMultiLanguage.Find(data => data.SystemLanguage == Singleton<LocalizeMgr>.Inst.LocalizeLanguage);
        if (mMultiLanguage != null)
        {
            mMultiLanguage.IsOn = true;
        }
    }

    /// <summary>
    /// 언어 선택창 열기
    /// </summary>
    public void OnClick_MultiLanguage()
    {
        _goMultiLanguage.SetActive(true);

        // Needs _listMultiLanguage, which GetReq_Chat_GetMessage or SetMainChatLanguage builds.
        _draggableMultiLanguage.Init(_listMultiLanguage.Count, delegate_MultiLanguage);
    }

    /// <summary>
    /// 언어 선택창 닫기
    /// </summary>
    public void OnClick_ExitMultiLanguage()
    {
        // Saves first, then rebuilds the request from the enabled entries only. Unlike
        // GetReq_Chat_GetMessage, the UI language is added only if it is enabled, so with nothing
        // enabled the request list stays empty.
        deviceSaveMultiLanguage();

        _reqChatGetMessage.mLanguage.Clear();
        for (int i = 0; i < _listMultiLanguage.Count; ++i)
        {
            if (_listMultiLanguage[i].IsOn == false)
                continue;

            string systemLanguageStr = _listMultiLanguage[i].SystemLanguage.ToString();
            if (_reqChatGetMessage.mLanguage.Contains(systemLanguageStr))
                continue;

            _reqChatGetMessage.mLanguage.Add(_listMultiLanguage[i].SystemLanguage.ToString());
        }

        _goMultiLanguage.SetActive(false);
    }

    /// <summary>
    /// 언어 선택, OnOff
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isOn"></param>
    public void OnClickMultiLanguageInfo(int index, bool isOn)
    {
        // Only the in-memory flag changes; it is saved and applied when the selector closes.
        _listMultiLanguage[index].IsOn = isOn;
    }

    /// <summary>
    /// 멀티링크 랭귀지 델리게이트
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    void delegate_MultiLanguage(UIListItem item, int index)
    {
        // Hides spare slots; each filled slot gets this panel, the language and its current flag.
        if (_listMultiLanguage == null || index >= _listMultiLanguage.Count)
        {
            item.Target.gameObject.SetActive(false);
            return;
        }

        UIChatMultiLanguageInfo languageInfo = item.Target.GetComponent<UIChatMultiLanguageInfo>();
        if (languageInfo == null)
            return;

        languageInfo.gameObject.SetActive(true);
        languageInfo.Init(this, _listMultiLanguage[index].SystemLanguage, _listMultiLanguage[index].IsOn);
    }

    
    /// <summary>
    /// 언어 저장
    /// </summary>
    private void deviceSaveMultiLanguage()
    {
        // Example: with Korean and English enabled, the saved value is "Korean,English,"; the
        // trailing comma gives an empty field that loading skips.
        StringBuilder mString = new StringBuilder();
        for (int i = 0; i < _listMultiLanguage.Count; ++i)
        {
            if (_listMultiLanguage[i].IsOn == false)
                continue;

            mString.Append(Text.Str(_listMultiLanguage[i].SystemLanguage, ','));
        }

        PlayerPrefs.SetString(KEY_MULTI_LANGUAGE, mString.ToString());
    }

    /// <summary>
    /// 언어 로드
    /// </summary>
    private void deviceLoadMultiLanguage()
    {
        // All flags are cleared first, so only the names in the saved string end up on.
        resetListMultiLanguage();

        // With no saved value, the current UI language becomes the default and is written back.
        if (!PlayerPrefs.HasKey(KEY_MULTI_LANGUAGE))
            PlayerPrefs.SetString(KEY_MULTI_LANGUAGE, Singleton<LocalizeMgr>.Inst.LocalizeLanguage.ToString());

        string mStrValues = PlayerPrefs.GetString(KEY_MULTI_LANGUAGE);
        if (mStrValues == string.Empty || mStrValues.Length <= 0)
            return;

        string[] mStrList = mStrValues.Split(',');    
        for (int i = 0; i < mStrList.Length; ++i) 
        {
            if (mStrList[i] == string.Empty || mStrList[i].Length <= 0)
                continue;

            // Each name is parsed to a SystemLanguage and matched against the list; names that
            // match no entry are ignored.
            SystemLanguage mSystemLanguage = Util.ParseEnum<SystemLanguage>(mStrList[i]);
            MultiLanguage mMultiLanguage = _listMultiLanguage.Find(data => data.SystemLanguage == mSystemLanguage);
            if (mMultiLanguage != null)
            {
                mMultiLanguage.IsOn = true;
            }
        }
    }

    /// <summary>
    /// 멀티 랭귀지 생성
    /// </summary>
    /// <returns>The multi language.</returns>
    /// <param name="systemLanguage">System language.</param>
    private MultiLanguage createMultiLanguage(SystemLanguage systemLanguage)
    {
        MultiLanguage mMultiLanguage = new MultiLanguage();
        mMultiLanguage.SystemLanguage = systemLanguage;
        mMultiLanguage.IsOn = false;
        return mMultiLanguage;
    }

    /// <summary>
    /// 멀티 랭귀지 리스트 갱신
    /// </summary>
    /// <returns>The list multilanguage.</returns>
    private void resetListMultiLanguage()
    {
        // The first call builds thirteen entries, all off; later calls keep the entries and only
        // switch them off.
        if (_listMultiLanguage == null)
        {
            _listMultiLanguage = new List<MultiLanguage>();
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Korean));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.ChineseSimplified));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.ChineseTraditional));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Japanese));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.English));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Spanish));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.German));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.French));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Russian));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Portuguese));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Vietnamese));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Thai));
            _listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Indonesian));
        }
        else
        {
            for (int i = 0; i < _listMultiLanguage.Count; ++i)
            {
                _listMultiLanguage[i].IsOn = false;
            }
        }
    }

    #endregion

    #region check 800 line

    private void createTempLabel()
    {
        // Loads the chat label prefab and clones only its label, parented under this panel and
        // kept inactive, so measurements use the same label settings. If any step fails, _lblTemp
        // stays null and text is never split.
        UIScrollChatLabel
        scrollLabel = AssetBundleMgr.LoadAssetUI<UIScrollChatLabel>("UI/Controls/Scroll/UIScrollChatLabel", ".prefab");
        if (scrollLabel == null)
            return;
        
        GameObject
        labelPrefab = Object.Instantiate(scrollLabel.LabelContent.gameObject) as GameObject;
        if (labelPrefab == null)
            return;
        
        labelPrefab.transform.parent = this.transform;
        labelPrefab.SetActive(false);
        _lblTemp = labelPrefab.GetComponent<UILabel>();
    }

    /// <summary>
    /// Splits off one visual line. If the whole text prints no taller than the font size, it is
    /// added as one line and an empty remainder is returned. Otherwise prefixes grow one character
    /// at a time until one prints taller; that prefix minus its last character is added and the
    /// rest is returned.
    /// </summary>
    private string calculateMultiLine(string text, ref List<string> list)
    {
        if (_lblTemp == null)
        {
            list.Add(text);
            return string.Empty;
        }
        
        _lblTemp.text = text;
        if (_lblTemp.fontSize >= _lblTemp.printedSize.y)
        {
            list.Add(text);
            return string.Empty;
        }
        
        // Example: if prefix "abcdef" of "abcdefgh" is the first to print taller, "abcde" is added
        // and "fgh" is returned for the next pass.
        for (int index = 0; index <= text.Length; ++index)
        {
            _lblTemp.text = text.Substring(0, index);
            if (_lblTemp.fontSize < _lblTemp.printedSize.y)
            {
                list.Add(text.Substring(0, index - 1));
                return text.Substring(index - 1);
            }
        }
        
        return string.Empty;
    }
    
    /// <summary>
    /// Counts wraps across all newline segments of one message.
    /// </summary>
    private int _checkMultiCount;

    private void checkMultiLine(string text, ref List<string> list)
    {
        if (_lblTemp == null)
        {
            list.Add(text);
            return;
        }
        
        // Reset once per message, not per segment. After more than 30 wraps in total, each further
        // segment gets a single pass, and the remainder from that pass is not added.
        _checkMultiCount = 0;
        // Explicit newlines always start a new segment before width is measured.
        string[] tempList = text.Split('\n');
        for (int i = 0; i < tempList.Length; ++i)
        {
            string strTemp = tempList[i];
            while(true)
            {
                strTemp = calculateMultiLine(strTemp, ref list);
                if (string.IsNullOrEmpty(strTemp))
                    break;

                ++_checkMultiCount;
                if (_checkMultiCount > 30)
                    break;
            }
        }
    }

    #endregion
}
