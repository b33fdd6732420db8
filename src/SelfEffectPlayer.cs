/*
 * Runs one combat effect object. Each PlaySkillEffect* entry places the object relative to a
 * target with PublicFunction.CountVector3FromObj1ToObj2, or at a fixed point or offset. It then
 * adds or reuses NGUI tweens (TweenPosition, TweenScale, TweenColor) or PAutoRotation, and calls
 * SetTagerEffectPlay. SetTagerEffectPlay looks up the CombatEffectBasics entry for mSpriteImageID
 * and starts a frame or particle animation on mTagerEffect. The coroutine variants first wait
 * time0 seconds, and many durations are multiplied by HRLogicCombat.GetmFast(). Several tweens
 * name "SelfDesturyGameObject" as their finish callback, so finishing clears the combat begin flag
 * and destroys this object. mTagerEffect must be set before these calls, and most paths read
 * transform.GetChild(0).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 战斗特效播放控制
/// </summary>
public class SelfEffectPlayer : MonoBehaviour {
	public GameObject mTagerEffect; //目标GameObject
	/// <summary>
	/// Lookup key passed to HRXmlCombat.GetCombatEffectBasicsForID in SetTagerEffectPlay and
	/// PlaySkillEffectType8.
	/// </summary>
	public string mSpriteImageID;  
	/// <summary>
	/// When nonzero, SetTagerEffectPlay schedules destruction of this object mLastTime + 0.2
	/// seconds after the call.
	/// </summary>
	public float mLastTime;  //持续时间
	public float mEffectTime = 0.5f;  //特效动画时间
	/// <summary>
	/// SetTagerEffectPlay overwrites mStart, mEnd and mPlayNum from the config entry whenever one
	/// is found.
	/// </summary>
	public int mStart = 1;     //开始帧数
	public int mEnd = 1;       //结束帧数
	public int mPlayNum = 1;   //循环次数

	/// <summary>
	/// Set only by PlaySkillAktedWaitTime; the two floats below are stored with it and passed on to
	/// PlayAtkAnimation after the wait.
	/// </summary>
	private SelfCombatPlayer pSelfEffectPlayer;
	private float mAtkAnimation;
	private float mScreenmove;

	/// <summary>
	/// Delay before destruction in SelfDesturyGameObjectWatiTime, scaled by GetmFast.
	/// </summary>
	public float mTime = 0.5f;    //时间
	/// <summary>
	/// Half of this, scaled by GetmFast, is the shrink duration in PlaySkillEffectType4Back.
	/// </summary>
	private float EffectType4Time = 0.5f;  //动画参数
	/// <summary>
	/// Sprite depth passed to PPlaySkillEffect.PlayEffect; PlaySkillEffectType0WaitTime lowers it
	/// to 39.
	/// </summary>
	public int mDepth = 40;
	void Start () {
	}
	void Update () {
	}

	//自我删除
	void SelfDesturyGameObject(){
		// Reached by name as a tween or PAutoRotation finish callback; it resets the begin flag
		// that PlaySkillEffectType6, 7 and 8 set to true.
		HRLogicCombat.GetInstance().SetmBegin(false);
		StartCoroutine(SelfDestoryWaitTime(0));
	}
	//开始停顿后删除
	void SelfDesturyGameObjectWatiTime()
	{
		// Undoes the 0.01 to 1.2 scale tween from PlaySkillEffectType5, which names this method as
		// its callback.
		transform.localScale = Vector3.one;
		// Example: mTime 0.5 with GetmFast() returning 2 waits 1 second before destroying.
		StartCoroutine(SelfDestoryWaitTime(mTime*HRLogicCombat.GetInstance().GetmFast()));
	}
	IEnumerator SelfDestoryWaitTime(float time0){
		yield return new WaitForSeconds(time0);
		GameObject.Destroy(gameObject);
	}
	/// <summary>
	/// 子弹类型1
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectType1(GameObject tager,float time0){
		yield return new WaitForSeconds(time0);
		// Example: GetmFast() of 1 gives a 0.5 second flight.
		float effecttime = 0.5f*HRLogicCombat.GetInstance().GetmFast();

		TweenPosition script = gameObject.GetComponent<TweenPosition>();
		if(script == null)
			script = gameObject.AddComponent<TweenPosition>();
		script.from =  transform.localPosition;
		// Target position expressed in this object's local space; the tween moves the object
		// straight onto it.
		script.to = PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);


		Vector3 v =  script.to - script.from;
		
		// Flight angle in degrees, measured from the +x axis.
		float rotate = Mathf.Atan2(v.y,v.x) * Mathf.Rad2Deg;
		script.ignoreTimeScale = false;
		script.ResetToBeginning();
		script.duration = effecttime;
		// Destroys the object when the flight ends, through SelfDesturyGameObject.
		script.callWhenFinished = "SelfDesturyGameObject";
		script.eventReceiver = this.gameObject;
		script.enabled = true;
		script.style = UITweener.Style.Once;

		script.Play(true);
		// The -90 offset makes an upward flight give zero rotation. Example: v = (0, 100) gives
		// rotate 90 and z 0, and v = (100, 0) gives z -90.
		transform.GetChild(0).localEulerAngles = new Vector3(0,0,-90+rotate);
		// SetTagerEffectPlay may replace this rotation: it keeps the z angle only when the entry's
		// KeepDirection is 0.
		SetTagerEffectPlay();
	}
	/// <summary>
	/// 子弹类型1 用坐标对比生成。
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectType11(GameObject tager,float time0,int camp){
		yield return new WaitForSeconds(time0);

		TweenPosition script = gameObject.GetComponent<TweenPosition>();
		if(script == null)
			script = gameObject.AddComponent<TweenPosition>();
		script.from =  transform.localPosition;
		script.to = PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
		// Start point moves to the target's x and keeps its own y, so the flight is vertical.
		script.from = new Vector3(script.to.x,script.from.y,script.from.z);
		Vector3 height = script.from-script.to;
		// Camp 1 ends above the target by half the vertical gap, and any other camp ends below it.
		// Example with equal z: start y 0 and target y 200 give a gap of 200, so the end y is 300
		// for camp 1 and 100 otherwise.
		if(camp == 1){
			script.to = new Vector3(script.to.x,script.to.y + height.magnitude/2,script.to.z);
		}
		else{
			script.to = new Vector3(script.to.x,script.to.y - height.magnitude/2,script.to.z);
		}
		Vector3 v =  script.to - script.from;
		
		float rotate = Mathf.Atan2(v.y,v.x) * Mathf.Rad2Deg;
		script.ignoreTimeScale = false;
		script.ResetToBeginning();
		// Fixed 1 second, not scaled by GetmFast.
		script.duration = 1;
		script.callWhenFinished = "SelfDesturyGameObject";
		script.eventReceiver = this.gameObject;
		script.enabled = true;
		script.style = UITweener.Style.Once;
		
		script.Play(true);
		transform.GetChild(0).localEulerAngles = new Vector3(0,0,-90+rotate);
		SetTagerEffectPlay();
	}
	/// <summary>
	/// 子弹类型6
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectType6(GameObject tager,float time0){
		yield return new WaitForSeconds(time0);
		// Runs before the stretch below, so the stretch multiplies the child scale that
		// SetTagerEffectPlay has just set.
		SetTagerEffectPlay();

		UISprite sprite0 = mTagerEffect.GetComponent<UISprite>();
		// Without a UISprite the divisor stays 1, so the y scale is multiplied by the raw
		// distance.
		float size0 = 1;
		if(sprite0 != null){
			size0 = sprite0.height * transform.GetChild(0).localScale.x;
		}
		Vector3 posEnd = PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
		Vector3 posBegin = gameObject.transform.localPosition;
		Vector3 pos = posEnd-posBegin;
		// Stretches the child's length to the target distance. Example: sprite height 50, child x
		// scale 1 and distance 200 give a factor of 4.
		float size1 = pos.magnitude/size0;
		transform.GetChild(0).localScale = new Vector3(transform.GetChild(0).localScale.x, transform.GetChild(0).localScale.y * size1,
		                                               transform.GetChild(0).localScale.z);
		float rotate = Mathf.Atan2(pos.y,pos.x) * Mathf.Rad2Deg;
		transform.GetChild(0).localEulerAngles = new Vector3(0,0,-90+rotate);
	}
	/// <summary>
	/// 攻击类型10 显示顶部结束动画
	/// </summary>
	/// <param name="dir">方向</param>
	public IEnumerator PlaySkillEffectType10(int dir,float time0){
		yield return new WaitForSeconds(time0);
		float effecttime = 0.5f*HRLogicCombat.GetInstance().GetmFast();
		
		TweenPosition script = gameObject.GetComponent<TweenPosition>();
		if(script == null)
			script = gameObject.AddComponent<TweenPosition>();
		script.from =  transform.localPosition;
		// dir 1 flies 500 units up and any other value flies 500 down, so the child's z ends as 0
		// or -180.
		if(dir == 1)
			script.to = new Vector3(script.from.x,script.from.y+500,script.from.z);
		else
			script.to = new Vector3(script.from.x,script.from.y-500,script.from.z);

		Vector3 v =  script.to - script.from;
		
		float rotate = Mathf.Atan2(v.y,v.x) * Mathf.Rad2Deg;
		script.ignoreTimeScale = false;
		script.ResetToBeginning();
		script.duration = effecttime;
		script.callWhenFinished = "SelfDesturyGameObject";
		script.eventReceiver = this.gameObject;
		script.enabled = true;
		script.style = UITweener.Style.Once;
		
		script.Play(true);
		transform.GetChild(0).localEulerAngles = new Vector3(0,0,-90+rotate);
		SetTagerEffectPlay();
	}
	/// <summary>
	/// 子弹类型2
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectType2(GameObject tager,float time0){
		yield return new WaitForSeconds(time0);
		float effecttime = 0.5f*HRLogicCombat.GetInstance().GetmFast();
		
		TweenPosition script = gameObject.GetComponent<TweenPosition>();
		if(script == null)
			script = gameObject.AddComponent<TweenPosition>();
		script.from =  transform.localPosition;
		script.to = PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
		script.ignoreTimeScale = false;
		
		Vector3 v =  script.to - script.from;
		
		float rotate = Mathf.Atan2(v.y,v.x) * Mathf.Rad2Deg;
		// Unlike type 1, the rotation is set before the tween starts; the result is the same.
		transform.GetChild(0).localEulerAngles = new Vector3(0,0,-90+rotate);
		script.ResetToBeginning();
		script.duration = effecttime;
		script.callWhenFinished = "SelfDesturyGameObject";
		script.eventReceiver = this.gameObject;
		script.enabled = true;
		script.style = UITweener.Style.Once;
		
		script.Play(true);


		// The scale tween gets no finish callback here; the position tween's callback alone
		// destroys the object.
		TweenScale script1 = gameObject.GetComponent<TweenScale>();
		if(script1 == null)
			script1 = gameObject.AddComponent<TweenScale>();
		script1.ignoreTimeScale = false;
		script1.from = new Vector3(0.3f,0.3f,1);
		script1.to = new Vector3(1,1,1);
		script1.ResetToBeginning();
		script1.duration = effecttime;
		script1.eventReceiver = this.gameObject;
		script1.enabled = true;
		script1.style = UITweener.Style.Once;
		
		script1.Play(true);


		PAutoRotation script2 = gameObject.GetComponent<PAutoRotation>();
		if(script2 == null)
			script2 = gameObject.AddComponent<PAutoRotation>();;
		script2.enabled = true;
		script2.Vectory = 0.2f;
		script2.RoateNum = 4;

		SetTagerEffectPlay();
	}
	/// <summary>
	/// 子弹类型4
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectType4(GameObject tager,float time0,float SpellEffectSpeed,float SpellEffectLastTime){
		yield return new WaitForSeconds(time0);
		//记录发出技能播放时世界坐标 换算到当前节点下
		transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);

		PAutoRotation script2 = gameObject.GetComponent<PAutoRotation>();
		if(script2 == null)
			script2 = gameObject.AddComponent<PAutoRotation>();
		script2.enabled = true;
		// Example: speed 0.5 and last time 2 give Vectory 1 and RoateNum 80.
		script2.Vectory = 0.5f/SpellEffectSpeed;
		script2.RoateNum = SpellEffectLastTime/SpellEffectSpeed*20;
		script2.ReceiveTarge = gameObject;
		// Empty callback name, so this rotation triggers no method when it ends.
		script2.ReceiveFunction = "";
		script2.OnPlay();

		SetTagerEffectPlay();

		// Fades the effect in over 0.1 seconds; after SpellEffectLastTime the same tween fades it
		// out again.
		TweenColor tween = mTagerEffect.GetComponent<TweenColor>();
		if(tween == null)
			tween = mTagerEffect.gameObject.AddComponent<TweenColor>();
		
		tween.from = new Color(1,1,1,0);
		tween.to = new Color(1,1,1,1);
		
		tween.duration = 0.1f;
		tween.ResetToBeginning();
		
		tween.Play(true);

		// Grows from half to full size over 0.2 seconds. This variant never destroys the object;
		// PlaySkillEffectType4Back shrinks it and then destroys it.
		TweenScale script1 = gameObject.GetComponent<TweenScale>();
		if(script1 == null)
			script1 = gameObject.AddComponent<TweenScale>();
		script1.enabled = true;
		script1.from = new Vector3(0.5f,0.5f,0.5f);
		script1.to = new Vector3(1,1,1);
		script1.duration = 0.2f;
		script1.ResetToBeginning();
		
		script1.Play(true);
		yield return new WaitForSeconds(SpellEffectLastTime);

		if(tween != null)
		{
			tween.from = new Color(1,1,1,1);
			tween.to = new Color(1,1,1,0);
			
			tween.duration = 0.1f;
			tween.ResetToBeginning();
			
			tween.Play(true);	
		}
	}
	/// <summary>
	/// 子弹类型4倒回
	/// </summary>
	public void PlaySkillEffectType4Back(){
		TweenScale script1 = gameObject.GetComponent<TweenScale>();
		if(script1 == null)
			script1 = gameObject.AddComponent<TweenScale>();
		script1.to = new Vector3(0.01f,0.01f,1);
		script1.from = new Vector3(1,1,1);
		script1.ResetToBeginning();
		// With EffectType4Time 0.5 and GetmFast() 1, the shrink lasts 0.25 seconds.
		script1.duration = EffectType4Time/2*HRLogicCombat.GetInstance().GetmFast();
		script1.callWhenFinished = "SelfDesturyGameObject";
		script1.eventReceiver = this.gameObject;
		script1.enabled = true;
		script1.style = UITweener.Style.Once;
		
		script1.Play(true);
	}
	/// <summary>
	/// 播放技能效果0
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectType0(GameObject tager,float time0){
		yield return new WaitForSeconds(time0);
		// A null target skips both positioning and the animation.
		if(tager != null){
			transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
			SetTagerEffectPlay();	
		}
	}
	/// <summary>
	/// 播放技能效果并渐变颜色
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectTypeAndColor(GameObject tager,float time0)
	{
		yield return new WaitForSeconds(time0);

		if(tager != null)
		{
			transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
			SetTagerEffectPlay();	

			// Alpha swings between 1 and 0 every 0.5 seconds in PingPong style for as long as the
			// object lives. The tween is only enabled, without ResetToBeginning or Play.
			TweenColor color = mTagerEffect.GetComponent<TweenColor>();

			if(color == null)
				color = mTagerEffect.AddComponent<TweenColor>();

			color.from = new Color(1,1,1,1);
			color.to = new Color(1,1,1,0);
			color.enabled = true;
			color.duration = 0.5f;
			color.style = UITweener.Style.PingPong;
		}
	}
	/// <summary>
	/// 播放技能效果0
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectType0(GameObject tager,float time0,int UpDown){
		yield return new WaitForSeconds(time0);
		if(tager != null){
			transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
			SetTagerEffectPlay();
			// UpDown 1 gives no rotation, 2 gives 180 degrees, and 0 gives -180.
			transform.localEulerAngles =new Vector3(0,0, (UpDown-1)*180);
		}
	}
	/// <summary>
	/// 播放技能效果0
	/// </summary>
	/// <param name="tager">目标</param>
	public void PlaySkillEffectType0WaitTime(GameObject tager,float timewait){
		// Positions the object at once but starts the animation only after timewait, through the
		// private coroutine overload below.
		mDepth = 39;
		transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
		StartCoroutine(PlaySkillEffectType0WaitTime(timewait));

	}
	IEnumerator PlaySkillEffectType0WaitTime(float timewait)
	{
		yield return new WaitForSeconds(timewait);
		SetTagerEffectPlay();	
	}
	/// <summary>
	/// 播放技能效果ToAckted
	/// </summary>
	/// <param name="tager">目标</param>
	public void PlaySkillAktedWaitTime(GameObject tager,float timewait,SelfCombatPlayer script,float AtkAnimation,float screenmove){
		// Stored so the coroutine can pass them to PlayAtkAnimation after the wait.
		mAtkAnimation = AtkAnimation;
		mScreenmove = screenmove;
		pSelfEffectPlayer = script;
		transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
		StartCoroutine(PlaySkillAktedWaitTime(timewait));
	}
	IEnumerator PlaySkillAktedWaitTime(float timewait)
	{
		yield return new WaitForSeconds(timewait);
		// No effect animation is started on this path: it only forwards the attack call and then
		// destroys the object 0.5 seconds later.
		if(pSelfEffectPlayer != null){
			pSelfEffectPlayer.PlayAtkAnimation(mAtkAnimation,mScreenmove);
		}
		GameObject.Destroy(gameObject,0.5f);
	}
	/// <summary>
	/// 播放技能效果5
	/// </summary>
	/// <param name="tager">目标</param>
	public float PlaySkillEffectType5(GameObject tager,string effectid){
		// Scales from 0.01 to 1.2, then SelfDesturyGameObjectWatiTime resets the scale and
		// destroys the object after mTime * GetmFast.
		float effecttime = 0.5f*HRLogicCombat.GetInstance().GetmFast();
		
		TweenScale script = gameObject.GetComponent<TweenScale>();
		if(script == null)
			script = gameObject.AddComponent<TweenScale>();
		transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
		script.from =  new Vector3(0.01f,0.01f,1);
		script.to = new Vector3(1.2f,1.2f,1);
		script.ResetToBeginning();
		script.duration = effecttime;
		script.callWhenFinished = "SelfDesturyGameObjectWatiTime";
		script.eventReceiver = this.gameObject;
		script.enabled = true;
		script.style = UITweener.Style.Once;
		
		script.Play(true);
		float fRet = SetTagerEffectPlay();

		// SetTagerEffectPlay returns 0, so the caller gets effecttime, for example 0.5 when
		// GetmFast() is 1.
		if(fRet > effecttime)
		{
			return fRet;
		}
		return effecttime;
	}
	/// <summary>
	/// 播放技能效果6
	/// </summary>
	/// <param name="tager">目标</param>
	public float PlaySkillEffectType6(GameObject tager,string effectid,GameObject button,GameObject top){

		
		// Total rotation time: 3 seconds at a GetmFast() of 1. The fade-in takes a fifth of it and
		// the return value is a tenth.
		float effecttime = 3*HRLogicCombat.GetInstance().GetmFast();

		TweenColor colortween = gameObject.GetComponent<TweenColor>();
		
		if(colortween == null)
			colortween = gameObject.AddComponent<TweenColor>();
		transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
		Vector3 v =  HRSceneManager.GetInstance().GetMainCamera().transform.position;
		// Vertical gap between the two reference objects, used to place the effect in world space
		// rather than at the target.
		float mDir = top.transform.localPosition.y - button.transform.localPosition.y;
		// x is centred at 0 and y starts at top's world height; the lines below shift it in local
		// space.
		transform.position = new Vector3(0,top.transform.position.y,0);
		// Example with a gap of 400: a target at or above the camera ends 100 below the start
		// (-200 + 100), and a target below it ends 300 below (-200 - 100).
		if(tager.transform.position.y >= v.y)
		{
			transform.localPosition = new Vector3(0,transform.localPosition.y - mDir / 2,0);
			transform.localPosition = new Vector3(0,transform.localPosition.y + mDir / 4,0);
		}
		else
		{
			transform.localPosition = new Vector3(0,transform.localPosition.y - mDir / 2,0);
			transform.localPosition = new Vector3(0,transform.localPosition.y - mDir / 4,0);
		}
		colortween.from = new Color(1,1,1,0);
		colortween.to = new Color(1,1,1,1);
		colortween.ResetToBeginning();
		colortween.duration = effecttime/5;
		colortween.callWhenFinished = "";
		colortween.eventReceiver = this.gameObject;
		colortween.enabled = true;
		colortween.style = UITweener.Style.Once;

		colortween.Play(true);

		HRLogicCombat.GetInstance().SetmBegin(true);

		PAutoRotation script2 = gameObject.GetComponent<PAutoRotation>();
		if(script2 == null)
			script2 = gameObject.AddComponent<PAutoRotation>();
		script2.enabled = true;
		script2.Vectory = effecttime;
		script2.RoateNum = 1;
		script2.ReceiveTarge = this.gameObject;
		// When the rotation finishes, PAutoRotation calls SelfDesturyGameObject, which clears the
		// begin flag set above.
		script2.ReceiveFunction = "SelfDesturyGameObject";
		SetTagerEffectPlay();

		// Example: GetmFast() of 1 returns 0.3.
		return effecttime/10;
	}
	/// <summary>
	/// 播放技能效果7
	/// </summary>
	/// <param name="tager">目标</param>
	public IEnumerator PlaySkillEffectType7(GameObject tager,float time0){
		yield return new WaitForSeconds(time0);
		TweenPosition script = gameObject.GetComponent<TweenPosition>();
		if(script == null)
			script = gameObject.AddComponent<TweenPosition>();
		transform.localPosition =  PublicFunction.CountVector3FromObj1ToObj2(gameObject,tager);
		Vector3 pos = transform.localPosition;
		// Rises 200 units through the target point over a fixed 0.5 seconds, then destroys itself.
		script.from = new Vector3(pos.x,pos.y - 100,0);
		script.to = new Vector3(pos.x,pos.y + 100,0);
		script.duration = 0.5f;
		script.ResetToBeginning();
		script.callWhenFinished = "SelfDesturyGameObject";
		script.eventReceiver = this.gameObject;
		script.enabled = true;
		script.style = UITweener.Style.Once;
		
		script.Play(true);
		HRLogicCombat.GetInstance().SetmBegin(true);
		SetTagerEffectPlay();
	}
	/// <summary>
	/// 播放技能效果8
	/// </summary>
	/// <param name="pos0">位置</param>
	public IEnumerator PlaySkillEffectType8(Vector3 pos0,float time0,bool IsEnd){
		yield return new WaitForSeconds(time0);
		// The tween acts on the first child, not the root, so the root can sit at pos0 while the
		// child drops in.
		TweenPosition script = transform.GetChild(0).GetComponent<TweenPosition>();
		if(script == null)
			script = transform.GetChild(0).gameObject.AddComponent<TweenPosition>();
		transform.localPosition =  pos0;
		// When IsEnd is false, the child falls from 500 units above its current local position
		// back to it.
		if(IsEnd == false){
			Vector3 pos = transform.GetChild(0).localPosition;
			script.from = new Vector3(pos.x,pos.y+500,0);
			script.to = new Vector3(pos.x,pos.y,0);
			script.duration = 0.5f;
			script.ResetToBeginning();
			script.callWhenFinished = "";
			script.eventReceiver = this.gameObject;
			script.enabled = true;
			script.style = UITweener.Style.Once;
			
			script.Play(true);
		}
		HRLogicCombat.GetInstance().SetmBegin(true);
		SetTagerEffectPlay();
		//旋转

		PublicClass.CombatEffectBasics info =  HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(mSpriteImageID);
		// The root turns by the child's final z angle plus the entry's EulerAngles, so it is read
		// after SetTagerEffectPlay has set the child.
		if(info != null)
			transform.localEulerAngles = new Vector3(0,0,transform.GetChild(0).localEulerAngles.z + info.EulerAngles);
	}

	/// <summary>
	/// 播放技能效果
	/// </summary>
	float SetTagerEffectPlay()
	{

		//销毁自己		
		if(mLastTime != 0)
			GameObject.Destroy(gameObject,mLastTime+0.2f);
		//动画播放
		PPlaySkillEffect script =  mTagerEffect.GetComponent<PPlaySkillEffect>();
		if(script == null)
			script = mTagerEffect.AddComponent<PPlaySkillEffect>();
		


		PublicClass.CombatEffectBasics info =  HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(mSpriteImageID);
		if(info != null)
		{
			// The lookup result decides everything below; with no entry, only the optional
			// destruction above takes effect.
			script.PlayDeltaTime = info.PlayDeltaTime * HRLogicCombat.GetInstance().GetmFast();
			mPlayNum = (int)info.PlayNum;	
			mStart = info.ImageBegin;
			mEnd = info.ImageEnd;
			// A single-frame range gets a loop count of 0.
			if(mStart == mEnd)
				mPlayNum = 0;
			//位置
			Vector3 mPos = mTagerEffect.transform.localPosition;
			// A nonzero ImageBegin plays sprite frames; zero plays a particle effect instead.
			if(info.ImageBegin != 0)
			{
				// On this path the unscaled frame interval replaces the scaled value set above.
				script.PlayDeltaTime = info.PlayDeltaTime;
				script.PlayEffect(gameObject,info.ImageID,mPlayNum,mStart,mEnd,mDepth);
				// KeepDirection 0 adds the entry's Rotation to the child's current z angle, which
				// keeps the flight direction; any other value sets the angle outright.
				if(info.KeepDirection == 0)
				{
					transform.GetChild(0).localEulerAngles = new Vector3(0,info.RotationY,transform.GetChild(0).localEulerAngles.z + info.Rotation);
					
				}
				else
				{
					transform.GetChild(0).localEulerAngles = new Vector3(0,info.RotationY,info.Rotation);	
				}
			}
			else
			{
				// Nearest PFixParticle on this object or its parents, handed to the particle
				// player.
				PFixParticle fix = NGUITools.FindInParents<PFixParticle>(gameObject);
				script.FixParticle = fix;
				// Particle duration is the frame count times the interval. Example: ImageBegin 0,
				// ImageEnd 10 and interval 0.05 give 0.5 seconds.
				script.PlayParticleEffect(gameObject,info.EffectID,(mEnd-mStart)*info.PlayDeltaTime);
			}

			UIWidget.Pivot tep = UIWidget.Pivot.Center;
			// Style values 1 to 9 follow a 3x3 grid from top-left to bottom-right; 0, 5 and any
			// other value leave the pivot at Center.
			switch((int)info.Style)
			{
			case 1:	tep = UIWidget.Pivot.TopLeft;break;
			case 2:	tep = UIWidget.Pivot.Top;break;
			case 3:	tep = UIWidget.Pivot.TopRight;break;
			case 4:	tep = UIWidget.Pivot.Left;break;
			case 0:	tep = UIWidget.Pivot.Center;break;
			case 6:	tep = UIWidget.Pivot.Right;break;
			case 7:	tep = UIWidget.Pivot.BottomLeft;break;
			case 8: tep = UIWidget.Pivot.Bottom;break;
			case 9:	tep = UIWidget.Pivot.BottomRight;break;
			}


			UISprite sprit = mTagerEffect.GetComponent<UISprite>();
			if(sprit != null)
			{
				sprit.pivot = tep;
				sprit.transform.localPosition = new Vector3(0,0,0);
			}
			// Child placed at the effect's earlier local position plus MoveX and MoveY, with z set
			// outright to MoveZ.
			transform.GetChild(0).localPosition = new Vector3(mPos.x + info.MoveX,mPos.y + info.MoveY,info.MoveZ);

			// Uniform scale from the entry; PlaySkillEffectType6's coroutine stretches y after
			// this.
			transform.GetChild(0).localScale = new Vector3(info.Size,info.Size,info.Size);
		}

		// Always 0, on every path.
		return 0;
	}
}
