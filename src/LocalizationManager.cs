using System.Collections.Generic;

/// <summary>
/// Looks up the game's UI texts (achievement names, score titles, units) in the language
/// stored in GameData.language. Unknown languages fall back to English, unknown keys return
/// the key itself.
/// </summary>
public class LocalizationManager
{
	private static LocalizationManager instance = null;

	/// <summary>
	/// Lazily creates the shared instance on first use.
	/// </summary>
	public static LocalizationManager GetInstance
	{
		get
		{
			if (instance == null)
			{
				instance = new LocalizationManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Column order of every row in Texts. English is first because it is the fallback.
	/// </summary>
	private static readonly List<string> Languages = new List<string>
	{
		"English", "Chinese", "French", "Portuguese", "Indonesian", "Korean",
		"Arabic", "Thai", "German", "Japanese", "Spanish", "Russian"
	};

	/// <summary>
	/// One row per key, one column per entry of Languages, in the same order.
	/// </summary>
	private static readonly Dictionary<string, string[]> Texts = new Dictionary<string, string[]>
	{
		{ "Play5Games", new[] { "Play 5 games", "玩5局游戏", "Jouer 5 parties", "Jogue 5 partidas", "Mainkan 5 permainan", "게임 5판 플레이", "العب 5 مباريات", "เล่น 5 เกม", "Spiele 5 Runden", "ゲームを5回プレイ", "Juega 5 partidas", "Сыграйте 5 игр" } },
		{ "Play25Games", new[] { "Play 25 games", "玩25局游戏", "Jouer 25 parties", "Jogue 25 partidas", "Mainkan 25 permainan", "게임 25판 플레이", "العب 25 مباراة", "เล่น 25 เกม", "Spiele 25 Runden", "ゲームを25回プレイ", "Juega 25 partidas", "Сыграйте 25 игр" } },
		{ "Play100Games", new[] { "Play 100 games", "玩100局游戏", "Jouer 100 parties", "Jogue 100 partidas", "Mainkan 100 permainan", "게임 100판 플레이", "العب 100 مباراة", "เล่น 100 เกม", "Spiele 100 Runden", "ゲームを100回プレイ", "Juega 100 partidas", "Сыграйте 100 игр" } },
		{ "Get1000Scores", new[] { "Get 1000 scores", "获得1000分", "Obtenir 1000 points", "Consiga 1000 pontos", "Raih 1000 skor", "1000점 획득", "احصل على 1000 نقطة", "ทำคะแนนให้ได้ 1000", "Erreiche 1000 Punkte", "1000点を獲得", "Consigue 1000 puntos", "Наберите 1000 очков" } },
		{ "Get25000Scores", new[] { "Get 25000 scores", "获得25000分", "Obtenir 25000 points", "Consiga 25000 pontos", "Raih 25000 skor", "25000점 획득", "احصل على 25000 نقطة", "ทำคะแนนให้ได้ 25000", "Erreiche 25000 Punkte", "25000点を獲得", "Consigue 25000 puntos", "Наберите 25000 очков" } },
		{ "Get50000Scores", new[] { "Get 50000 scores", "获得50000分", "Obtenir 50000 points", "Consiga 50000 pontos", "Raih 50000 skor", "50000점 획득", "احصل على 50000 نقطة", "ทำคะแนนให้ได้ 50000", "Erreiche 50000 Punkte", "50000点を獲得", "Consigue 50000 puntos", "Наберите 50000 очков" } },
		{ "UpGradeFireSpeedTo50", new[] { "Upgrade fire speed to 50", "将射速升级到50", "Améliorer la cadence de tir à 50", "Melhore a velocidade de tiro para 50", "Tingkatkan kecepatan tembak ke 50", "발사 속도를 50으로 업그레이드", "طوّر سرعة الإطلاق إلى 50", "อัปเกรดความเร็วการยิงเป็น 50", "Verbessere die Feuerrate auf 50", "連射速度を50にアップグレード", "Mejora la velocidad de disparo a 50", "Улучшите скорость стрельбы до 50" } },
		{ "UpgradeFirePowerTo300", new[] { "Upgrade fire power to 300%", "将火力升级到300%", "Améliorer la puissance de tir à 300 %", "Melhore o poder de fogo para 300%", "Tingkatkan daya tembak ke 300%", "화력을 300%로 업그레이드", "طوّر قوة النيران إلى 300%", "อัปเกรดพลังการยิงเป็น 300%", "Verbessere die Feuerkraft auf 300 %", "火力を300%にアップグレード", "Mejora la potencia de fuego al 300 %", "Улучшите огневую мощь до 300%" } },
		{ "UpgradeCoinTo500", new[] { "Upgrade coin rate to 500%", "将金币倍率升级到500%", "Améliorer le gain de pièces à 500 %", "Melhore a taxa de moedas para 500%", "Tingkatkan laju koin ke 500%", "코인 획득률을 500%로 업그레이드", "طوّر معدل العملات إلى 500%", "อัปเกรดอัตราเหรียญเป็น 500%", "Verbessere die Münzrate auf 500 %", "コイン獲得率を500%にアップグレード", "Mejora la tasa de monedas al 500 %", "Улучшите доход монет до 500%" } },
		{ "Blast1000Balls", new[] { "Blast 1000 balls", "击破1000个球", "Détruire 1000 boules", "Estoure 1000 bolas", "Hancurkan 1000 bola", "공 1000개 터뜨리기", "فجّر 1000 كرة", "ทำลายลูกบอล 1000 ลูก", "Zerstöre 1000 Kugeln", "ボールを1000個破壊", "Revienta 1000 bolas", "Взорвите 1000 шаров" } },
		{ "Blast10000Balls", new[] { "Blast 10000 balls", "击破10000个球", "Détruire 10000 boules", "Estoure 10000 bolas", "Hancurkan 10000 bola", "공 10000개 터뜨리기", "فجّر 10000 كرة", "ทำลายลูกบอล 10000 ลูก", "Zerstöre 10000 Kugeln", "ボールを10000個破壊", "Revienta 10000 bolas", "Взорвите 10000 шаров" } },
		{ "Checked2Days", new[] { "Check in 2 days", "签到2天", "Se connecter 2 jours", "Faça check-in por 2 dias", "Check-in 2 hari", "2일 출석하기", "سجّل حضورك يومين", "เช็คอิน 2 วัน", "Melde dich an 2 Tagen an", "2日間ログイン", "Inicia sesión 2 días", "Отметьтесь 2 дня" } },
		{ "Checked3Days", new[] { "Check in 3 days", "签到3天", "Se connecter 3 jours", "Faça check-in por 3 dias", "Check-in 3 hari", "3일 출석하기", "سجّل حضورك 3 أيام", "เช็คอิน 3 วัน", "Melde dich an 3 Tagen an", "3日間ログイン", "Inicia sesión 3 días", "Отметьтесь 3 дня" } },
		{ "Checked7Days", new[] { "Check in 7 days", "签到7天", "Se connecter 7 jours", "Faça check-in por 7 dias", "Check-in 7 hari", "7일 출석하기", "سجّل حضورك 7 أيام", "เช็คอิน 7 วัน", "Melde dich an 7 Tagen an", "7日間ログイン", "Inicia sesión 7 días", "Отметьтесь 7 дней" } },
		{ "WatchAds", new[] { "Watch ads", "观看广告", "Regarder des pubs", "Assista a anúncios", "Tonton iklan", "광고 시청", "شاهد الإعلانات", "ดูโฆษณา", "Werbung ansehen", "広告を見る", "Mira anuncios", "Смотрите рекламу" } },
		{ "InstallGame", new[] { "Install the game", "安装游戏", "Installer le jeu", "Instale o jogo", "Instal game", "게임 설치하기", "ثبّت اللعبة", "ติดตั้งเกม", "Installiere das Spiel", "ゲームをインストール", "Instala el juego", "Установите игру" } },
		{ "NewRecord", new[] { "New Record", "新纪录", "Nouveau record", "Novo recorde", "Rekor Baru", "신기록", "رقم قياسي جديد", "สถิติใหม่", "Neuer Rekord", "新記録", "Nuevo récord", "Новый рекорд" } },
		{ "BestScore", new[] { "Best Score", "最高分", "Meilleur score", "Melhor pontuação", "Skor Terbaik", "최고 점수", "أفضل نتيجة", "คะแนนสูงสุด", "Bester Punktestand", "ベストスコア", "Mejor puntuación", "Лучший счёт" } },
		{ "SessionRecord", new[] { "Session Record", "本次纪录", "Record de session", "Recorde da sessão", "Rekor Sesi", "세션 기록", "رقم قياسي للجلسة", "สถิติรอบนี้", "Sitzungsrekord", "セッション記録", "Récord de sesión", "Рекорд сессии" } },
		{ "DailyRecord", new[] { "Daily Record", "今日纪录", "Record du jour", "Recorde diário", "Rekor Harian", "일일 기록", "رقم قياسي يومي", "สถิติประจำวัน", "Tagesrekord", "デイリー記録", "Récord diario", "Рекорд дня" } },
		{ "Level", new[] { "Level", "关卡", "Niveau", "Nível", "Level", "레벨", "المستوى", "ด่าน", "Level", "レベル", "Nivel", "Уровень" } },
		{ "Complete", new[] { "Complete", "完成", "Terminé", "Concluído", "Selesai", "완료", "مكتمل", "สำเร็จ", "Abgeschlossen", "完了", "Completado", "Пройдено" } },
		{ "FireSpeedUnit", new[] { "bullets/s", "发/秒", "balles/s", "balas/s", "peluru/dtk", "발/초", "رصاصة/ث", "นัด/วิ", "Schuss/s", "発/秒", "balas/s", "пуль/с" } }
	};

	/// <summary>
	/// Returns the text for key in GameData's current language, English when that language is
	/// not in the table, or the key itself when the key is not in the table.
	/// </summary>
	public string GetText(string key)
	{
		string[] row;
		if (key == null || !Texts.TryGetValue(key, out row))
		{
			return key;
		}
		int column = Languages.IndexOf(GameData.GetInstance().language);
		if (column < 0)
		{
			column = 0;
		}
		return row[column];
	}
}
