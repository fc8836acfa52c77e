namespace VelraRia
{
    public delegate void    ResultDelegate(Api api, Parameter arg, Error error);
    public delegate void    CompletionHandler(Parameter arg, Error error);
    /// <summary>
    /// Callers and the native side may use the integer position of each entry, so new entries go at
    /// the end; inserting one shifts every value after it.
    /// </summary>
    public enum             Api
    {
/// Social(0)
        Social_Initialize, // 소셜 초기화
        Social_Show,       // 소셜창그기
// SNS(2)
        Sns_Session,       // 로그인 세션 불러오기
        Sns_Login,         // 로그인
        Sns_Logout,        // 로그아웃
        Sns_Unregister,    // 로그인 탈퇴
        Sns_User,          // 사용자 정보
        Sns_Friends,       // 친구 
        Sns_Message,       // 메시지
        Sns_Post,          // 게시물
        Sns_Show,          // SNS 팝업
// Dialog(11)
        Inapp_Prepare,     // 구매 준비
// Purchase(12)
        Inapp_Restore,     // 구매 복구
        Inapp_Purchase,    // 구매
        Inapp_Finish,      // 구매 완료
        Inapp_Description, // 구매 픔목
// Push(16)
        Push_Register,     // 푸시 설정
        Push_Unregister,   // 푸시 취소
        Push_Description,  // 푸시 픔목
// Promotion(19)
        Promotion_Show,    
// Additional(20)
        Inapp_Updated,      // 비주얼 인앱 상품에 대한 최신화된 정보 업데이트
        Sns_PGSLoginProc,
        Inapp_RequestBalance, //상품별 잔액 불러오기
		Tracking_SendEvent,	//Tracking event
		Tracking_SetEnable,	//Tracking
		Promotion_Info,	//Promotion info
		Sns_Connect,	// SNS 재연동
		Interwork_Start, // DRATADEX Interwork 서비스 시작
		Interwork_Delegate,
    };
}
