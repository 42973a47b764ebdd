/*
 * Holds the language setting and the localized UI strings for it. Each text property switches on
 * the static Language field at every read. A matching code returns the Russian, Deutsch, Portugal,
 * Turkish, French or Spanish text, and anything else returns English. Nothing is cached, so
 * changing Language affects the next read but not strings already handed out. The class sits in
 * the UnityEngine namespace, so scripts that already import it reach LocalTexts without an extra
 * using.
 */
using System;

namespace UnityEngine
{
    /// <summary>
    /// Being static, the class holds one process-wide language choice with no instance to create or
    /// pass around.
    /// </summary>
    public static class LocalTexts
    {
        /// <summary>
        /// The codes are two-letter lowercase strings. Because they are const, they can serve as
        /// case labels in the switches below. Matching is exact and case-sensitive, so "RU" or
        /// "ru-RU" falls through to the English text.
        /// </summary>
        public const string Russian = "ru";

        /// <summary>
        /// English never appears as a case label. It is only the starting value of Language, and
        /// English text comes from each default branch.
        /// </summary>
        public const string English = "en";

        /// <summary>
        /// Deutsch holds "de", which is also what OfString returns for Portugal and Spanish.
        /// </summary>
        public const string Deutsch = "de";

        /// <summary>
        /// The name Portugal maps to the code "pt", and each getter's Portugal branch holds the
        /// Portuguese text.
        /// </summary>
        public const string Portugal = "pt";

        /// <summary>
        /// Under "tr", OfString returns a symbol where the other getters return words.
        /// </summary>
        public const string Turkish = "tr";

        public const string French = "fr";

        public const string Spanish = "es";

        /// <summary>
        /// Every getter reads this public mutable field. It starts as English and can be set to any
        /// string. A null value matches no case label, so C# sends it to default and the English
        /// text comes back. LoadMainScene compares it with Russian to choose its sprite.
        /// </summary>
        public static string Language = English;

        /// <summary>
        /// Purchase button text. Trace: with Language "tr", case Turkish returns the Turkish
        /// phrase; with Language "it", no label matches and "Buy now" is returned.
        /// </summary>
        public static string BuyNow
        {
            get
            {
                // A switch on a string compares it by ordinal equality with each constant. The
                // labels are all distinct, so the order of the cases does not change which text is
                // returned.
                switch (Language)
                {
                    case Russian:
                        return "Купить";
                    case Deutsch:
                        return "Kaufe jetzt";
                    case Portugal:
                        return "compre";
                    case Turkish:
                        return "Şimdi satın al";
                    case French:
                        return "Acheter maintenant";
                    case Spanish:
                        return "Compra ahora";
                    default:
                        // Default covers English and every unlisted code, and all defaults in this
                        // class return a literal, so no getter returns null.
                        return "Buy now";
                }
            }

        }

        /// <summary>
        /// Heading for an offer. The Russian text ends with a colon, the English reads "Limited
        /// Offer!", and the other languages use a single word.
        /// </summary>
        public static string Offer
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Только сейчас:";
                    case Deutsch:
                        return "Angebot";
                    case Portugal:
                        return "Oferta";
                    case Turkish:
                        return "Teklif";
                    case French:
                        return "Offre";
                    case Spanish:
                        return "Oferta";
                    default:
                        return "Limited Offer!";
                }
            }
        }

        /// <summary>
        /// Short connector word for "of". Here three branches return something other than a plain
        /// word literal.
        /// </summary>
        public static string OfString
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "из";
                    case Deutsch:
                        return "von";
                    case Portugal:
                        // Returns the Deutsch constant's value "de", which is also the Portuguese
                        // word for "of".
                        return Deutsch;
                    case Turkish:
                        // Turkish gets a slash instead of a word.
                        return "/";
                    case French:
                        return "sur";
                    case Spanish:
                        // Same reuse of "de", which is also the Spanish word for "of".
                        return Deutsch;
                    default:
                        return "of";
                }
            }
        }

        /// <summary>
        /// Log-in label. GuestLogin below is the matching label for logging in as a guest.
        /// </summary>
        public static string Login
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Войти";
                    case Deutsch:
                        return "Anmelden";
                    case Portugal:
                        return "Acessar";
                    case Turkish:
                        return "Oturum aç";
                    case French:
                        return "Connexion";
                    case Spanish:
                        return "Iniciar sesión";
                    default:
                        return "Log in";
                }
            }
        }

        /// <summary>
        /// Caption for the app version. Only the caption is here; no version number is part of any
        /// branch.
        /// </summary>
        public static string VersionText
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Версия приложения";
                    case Deutsch:
                        return "Version der Anwendung";
                    case Portugal:
                        return "Versão da aplicação";
                    case Turkish:
                        return "Uygulamanın sürümü";
                    case French:
                        return "Version de l'application";
                    case Spanish:
                        return "Versión de la aplicación";
                    default:
                        return "App version";
                }
            }
        }

        /// <summary>
        /// Label for logging in as a guest. Trace: with Language "pt", case Portugal returns
        /// "Acessar como convidado", which begins with the Portuguese Login text "Acessar".
        /// </summary>
        public static string GuestLogin
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Войти как гость";
                    case Deutsch:
                        return "Als Gast anmelden";
                    case Portugal:
                        return "Acessar como convidado";
                    case Turkish:
                        return "Misafir olarak oturum açın";
                    case French:
                        return "Connexion invité";
                    case Spanish:
                        return "Iniciar sesión como invitado";
                    default:
                        return "Log in as guest";
                }
            }
        }

        /// <summary>
        /// Two-sentence message saying the player is not logged in to the social network and must
        /// log in to continue, unlike the one- or few-word Login label.
        /// </summary>
        public static string LoginText
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Вы не зашли в Facebook. Пожалуйста зайдите, чтобы продолжить.";
                    case Deutsch:
                        return "Du bist nicht bei Facebook angemeldet. Bitte melde dich an, um fortzufahren.";
                    case Portugal:
                        return "Você não está conectado ao Facebook. Por favor, faça o acesso para continuar.";
                    case Turkish:
                        return "Facebook hesabınıza giriş yapmadınız. Lütfen devam etmek için oturum açın.";
                    case French:
                        return "Vous n'êtes pas connecté à Facebook. Veuillez-vous connecter pour continuer.";
                    case Spanish:
                        return "No ha iniciado sesión en Facebook. Por favor, inicie sesión para continuar.";
                    default:
                        return "You are not logged into Facebook. Please log in to continue.";
                }
            }
        }

        /// <summary>
        /// Status text for an update download in progress. No branch carries an ellipsis or a
        /// number.
        /// </summary>
        public static string Downloading
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Скачивается обновление";
                    case Deutsch:
                        return "Update wird heruntergeladen";
                    case Portugal:
                        return "Baixando atualização";
                    case Turkish:
                        return "Güncelleme yükleniyor";
                    case French:
                        return "Téléchargement de la mise-à-jour";
                    case Spanish:
                        return "Descargando la actualización";
                    default:
                        return "Downloading update";
                }
            }
        }

        /// <summary>
        /// Status text for unpacking resources. Like Downloading, it ends without punctuation in
        /// every language.
        /// </summary>
        public static string Unpacking
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Распаковка ресурсов";
                    case Deutsch:
                        return "Ressourcen werden entpackt";
                    case Portugal:
                        return "Preparando recursos";
                    case Turkish:
                        return "Kaynak dosyalar çıkarılıyor";
                    case French:
                        return "Décompression des ressources";
                    case Spanish:
                        return "Extrayendo archivos";
                    default:
                        return "Unpacking resources";
                }
            }
        }

        /// <summary>
        /// Storage warning that tells the player to free space and press OK. The Spanish text names
        /// the button "Aceptar" instead of OK.
        /// </summary>
        public static string NotEnoughSpace
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Недостаточно места на устройстве. Освободите место и нажмите ОК";
                    case Deutsch:
                        return "Nicht genügend Speicherplatz auf dem Gerät. Sorge für freien Speicherplatz und wähle OK";
                    case Portugal:
                        return "Espaço livre insuficiente no seu dispositivo. Libere mais espaço e selecione OK";
                    case Turkish:
                        return "Cihazınızda yeterli alan yok. Yeteri kadar alanı boşaltın ve OK i tıklayın";
                    case French:
                        return "Espace insuffisant sur l'appareil. Libérez de l'espace et sélectionnez OK";
                    case Spanish:
                        return "No hay suficiente espacio en el dispositivo. Por favor, libere espacio y pulse Aceptar";
                    default:
                        return "Not enough space on the device. Please free your space and press OK";
                }
            }
        }

        /// <summary>
        /// Message about a lost connection. Compare NetworkWarningText, which explains why the
        /// connection is needed at all.
        /// </summary>
        public static string ConnectionLost
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Соединение потеряно. Пожалуйста, переподключитесь и нажмите ОК";
                    case Deutsch:
                        return "Verbindung unterbrochen. Bitte verbinde dich erneut und wähle OK.";
                    case Portugal:
                        return "Conexão perdida. Por favor, conecte-se novamente e selecione OK.";
                    case Turkish:
                        return "İnternet bağlantısı yok. Lütfen yeniden bağlanmayı deneyin ve OK i tıklayın.";
                    case French:
                        return "Connexion perdue. Veuillez-vous reconnecter et sélectionner OK";
                    case Spanish:
                        return "Conexión perdida";
                    default:
                        return "Connection lost. Please reconnect and press OK";
                }
            }
        }

        /// <summary>
        /// Generic loading label, and every translation ends with three dots.
        /// </summary>
        public static string Loading
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Загрузка...";
                    case Deutsch:
                        return "Wird geladen...";
                    case Portugal:
                        return "Carregando...";
                    case Turkish:
                        return "Yükleniyor...";
                    case French:
                        return "Chargement...";
                    case Spanish:
                        return "Cargando...";
                    default:
                        return "Loading...";
                }
            }
        }

        /// <summary>
        /// Heading saying changes have occurred on the server. ForcedUpdateText holds the longer
        /// body text on the same subject.
        /// </summary>
        public static string ForcedUpdateTitle
        {
            get
            {
                switch(Language)
                {
                    case Russian:
                        return "На сервере произошли изменения.";
                    case Deutsch:
                        return "Es sind Änderungen auf dem Server aufgetreten.";
                    case Portugal:
                        return "Ocorreram alterações no servidor.";
                    case Turkish:
                        return "Sunucu üzerinde değişiklikler meydana geldi.";
                    case French:
                        return "Des modifications sont survenues sur le serveur.";
                    case Spanish:
                        return "Se han producido cambios en el servidor.";
                    default:
                        return "Changes have occurred on the server.";
                }
            }
        }

        /// <summary>
        /// Body text that notes a long play session and asks whether to reload it so new content
        /// becomes available at once. It is phrased as a question in every language.
        /// </summary>
        public static string ForcedUpdateText
        {
            get
            {
                switch(Language)
                {
                    case Russian:
                        return "Вы уже очень давно играете, возможно стоит перезагрузить игровую сессию? Так, при появлении нового контента в игре - вы сразу же получите к нему доступ!";
                    case Deutsch:
                        return "Du hast schon sehr lange gespielt. Möchtest du deine Spielsitzung aktualisieren? So erhältst du gleich Zugriff auf neu im Spiel erscheinende Inhalte.";
                    case Portugal:
                        return "Você está jogando há muito tempo. Você gostaria de recarregar sua sessão de jogo? Assim, caso novo conteúdo seja adicionado ao jogo, você terá acesso imediato.";
                    case Turkish:
                        return "Uzun süredir oyundasınız. Oyun oturumunuzu yeniden yüklemek ister misiniz? Bu sayede mevcut olması durumunda yeni yayınlanan oyun içi içeriklere hemen erişebilirsiniz.";
                    case French:
                        return "Vous jouez depuis un bon moment. Voulez-vous recharger votre session de jeu ? Ainsi, si du nouveau contenu est disponible, vous y aurez accès immédiatement.";
                    case Spanish:
                        return "Lleva mucho tiempo jugando. ¿Quiere volver a cargar su sesión de juego? De este modo, si aparecen nuevos contenidos en el juego, podrá acceder a ellos de inmediato.";
                    default:
                        return "You've been playing for a very long time. Would you like to reload your game session? That way, if new content appears in the game, you'll get access to it immediately.";
                }
            }
        }

        /// <summary>
        /// Heading for the rating prompt. Apart from Russian, which reads "rate the game", every
        /// branch names the game itself.
        /// </summary>
        public static string RateUsTitle
        {
            get
            {
                switch(Language)
                {
                    case Russian:
                        return "Оценить игру";
                    case Deutsch:
                        return "Eco City bewerten";
                    case Portugal:
                        return "Classifique o Eco City";
                    case Turkish:
                        return "Eco City’ı Değerlendirin";
                    case French:
                        return "Évaluez Eco City";
                    case Spanish:
                        return "Puntuar Eco City";
                    default:
                        return "Rate Eco City";
                }
            }
        }

        /// <summary>
        /// Body of the rating prompt, asking players who like the game to take a moment and rate it
        /// in the store.
        /// </summary>
        public static string RateUsDescr
        {
            get
            {
                switch(Language)
                {
                    case Russian:
                        return "Если вам понравилась наша игра, пожалуйста оцените ее в Google Play.";
                    case Deutsch:
                        return "Wenn dir unser Spiel gefällt, nimm dir doch bitte einen Moment Zeit und bewerte es bei Google Play.";
                    case Portugal:
                        return "Se você curtiu o nosso jogo, por favor, passe alguns instantes classificando-o no Google Play.";
                    case Turkish:
                        return "Oyunumuzu beğendiyseniz lütfen birkaç dakikanızı ayırarak Google Play’de değerlendirin.";
                    case French:
                        return "Si vous aimez notre jeu, merci de prendre un moment pour l’évaluer sur Google Play.";
                    case Spanish:
                        return "Si le ha gustado nuestro juego, por favor, tómese un momento para puntuarlo en Google Play.";
                    default:
                        return "If you love our game, please take a moment to rate it on Google Play.";
                }
            }
        }

        /// <summary>
        /// Decline choice of the rating prompt; RateUsLater and RateUsYes are the other two
        /// choices.
        /// </summary>
        public static string RateUsNo
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Нет, спасибо";
                    case Deutsch:
                        return "Nein danke";
                    case Portugal:
                        return "Não, obrigado";
                    case Turkish:
                        return "Hayır, teşekkürler";
                    case French:
                        return "Non, merci";
                    case Spanish:
                        return "No, gracias";
                    default:
                        return "No, thanks";
                }
            }
        }

        /// <summary>
        /// Postpone choice of the rating prompt, one word or a two-word phrase in each language.
        /// </summary>
        public static string RateUsLater
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Позже";
                    case Deutsch:
                        return "Später";
                    case Portugal:
                        return "Mais tarde";
                    case Turkish:
                        return "Daha sonra";
                    case French:
                        return "Plus tard";
                    case Spanish:
                        return "Más tarde";
                    default:
                        return "Later";
                }
            }
        }

        /// <summary>
        /// Accept choice of the rating prompt. The Russian text is the same string as the Russian
        /// RateUsTitle.
        /// </summary>
        public static string RateUsYes
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Оценить игру";
                    case Deutsch:
                        return "Spiel bewerten";
                    case Portugal:
                        return "Classificar jogo";
                    case Turkish:
                        return "Oyunu değerlendir";
                    case French:
                        return "Evaluer le jeu";
                    case Spanish:
                        return "Puntuar el juego";
                    default:
                        return "Rate game";
                }
            }
        }

        /// <summary>
        /// Short "new" marker, a single word in every language.
        /// </summary>
        public static string New
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Новое";
                    case Deutsch:
                        return "Neu";
                    case Portugal:
                        return "Novo";
                    case Turkish:
                        return "Yeni";
                    case French:
                        return "Nouveau";
                    case Spanish:
                        return "Nuevo";
                    default:
                        return "New";
                }
            }
        }

        /// <summary>
        /// Greeting heading, with WelcomeText holding the longer message.
        /// </summary>
        public static string Welcome
        {
            get
            {
                switch(Language)
                {
                    case Russian:
                        return "Добро пожаловать!";
                    case Deutsch:
                        return "Herzlich willkommen!";
                    case Portugal:
                        return "Bem vinda!";
                    case Turkish:
                        return "Hoşgeldiniz!";
                    case French:
                        return "Bienvenue!";
                    case Spanish:
                        return "Bienvenido";
                    default:
                        return "Welcome!";
                }
            }
        }
        /// <summary>
        /// Long notice saying the game is free with paid options. It asks the player to review and
        /// accept the user agreement and points to the privacy policy, while EULA, Policy and Agree
        /// hold the matching short labels.
        /// </summary>
        public static string WelcomeText
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Это бесплатная игра, однако вы можете ускорить прогресс в игре, воспользовавшись платными опциями.  Чтобы продолжить, пожалуйста, ознакомьтесь и примите пользовательское соглашение, описывающее правила предоставления услуг.  Вы также можете прочитать Политику конфиденциальности, где подробно описано, какие персональные данные мы собираем и храним.";
                    case Deutsch:
                        return "Dies ist ein kostenloses Spiel, aber Sie können den Fortschritt im Spiel beschleunigen, indem Sie die bezahlten Optionen nutzen. Um fortzufahren, überprüfen und akzeptieren Sie die Benutzervereinbarung, die die Regeln für die Bereitstellung von Diensten beschreibt. Sie können auch die Datenschutzerklärung lesen, in der angegeben ist, welche personenbezogenen Daten wir erfassen und speichern.";
                    case Portugal:
                        return "Este é um jogo grátis, mas você pode acelerar o progresso do jogo aproveitando as opções pagas. Para continuar, revise e aceite o contrato de usuário que descreve as regras para a prestação de serviços. Você também pode ler a Política de Privacidade, que detalha quais dados pessoais coletamos e armazenamos.";
                    case Turkish:
                        return "Bu ücretsiz bir oyundur, ancak ücretli seçeneklerden yararlanarak oyundaki ilerlemeyi hızlandırabilirsiniz. Devam etmek için lütfen hizmetlerin sunulmasına ilişkin kuralları açıklayan kullanıcı sözleşmesini inceleyin ve kabul edin. Topladığımız ve sakladığımız kişisel verileri açıklayan Gizlilik Politikasını da okuyabilirsiniz.";
                    case French:
                        return "Il s’agit d’un jeu gratuit, mais vous pouvez accélérer les progrès en profitant des options payantes. Pour continuer, veuillez consulter et accepter le contrat d'utilisation qui décrit les règles de fourniture de services. Vous pouvez également lire la politique de confidentialité, qui détaille les données personnelles que nous collectons et stockons.";
                    case Spanish:
                        return "Este es un juego gratuito, sin embargo, puedes acelerar el progreso en el juego aprovechando las opciones de pago. Para continuar, revise y acepte el acuerdo de usuario que describe las reglas para la provisión de servicios. También puede leer la Política de privacidad, que detalla qué datos personales recopilamos y almacenamos ";
                    default:
                        return "This is a free game, however you can speed up the progress in the game by taking advantage of paid options. To continue, please review and accept the user agreement that describes the rules for the provision of services. You can also read the Privacy Policy, which details which personal data we collect and store.";
                }
            }
        }
        

        /// <summary>
        /// Short label naming the user agreement that WelcomeText refers to.
        /// </summary>
        public static string EULA
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Пользовательское соглашение";
                    case Deutsch:
                        return "Benutzervereinbarung";
                    case Portugal:
                        return "O contrato de usuário";
                    case Turkish:
                        return "Kullanıcı sözleşmesi!";
                    case French:
                        return "Le contrat d'utilisateur!";
                    case Spanish:
                        return "Acuerdo del Usuario";
                    default:
                        return "User Agreement";
                }
            }
        }

        /// <summary>
        /// Short label naming the privacy policy that WelcomeText refers to.
        /// </summary>
        public static string Policy
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Политика конфиденциальности";
                    case Deutsch:
                        return "Datenschutz-Bestimmungen";
                    case Portugal:
                        return "Política de Privacidade";
                    case Turkish:
                        return "Gizlilik Politikası";
                    case French:
                        return "Politique de confidentialité";
                    case Spanish:
                        return "Política de privacidad";
                    default:
                        return "Privacy policy";
                }
            }
        }

        /// <summary>
        /// Consent label. The Russian text covers both grammatical genders with the "(-на)" suffix.
        /// </summary>
        public static string Agree
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Согласен(-на)";
                    case Deutsch:
                        return "Zustimmen";
                    case Portugal:
                        return "Aceita";
                    case Turkish:
                        return "Anlaşmak";
                    case French:
                        return "Se mettre d'accord";
                    case Spanish:
                        return "De acuerdo";
                    default:
                        return "Agree";
                }
            }
        }

        /// <summary>
        /// Label that ends in an ellipsis in every language.
        /// </summary>
        public static string MoreOffers
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Больше спецпредложений...";
                    case Deutsch:
                        return "Weitere Angebote...";
                    case Portugal:
                        return "Mais ofertas...";
                    case Turkish:
                        return "Daha fazla teklif...";
                    case French:
                        return "Plus d'offres...";
                    case Spanish:
                        return "Más ofertas ...";
                    default:
                        return "More offers...";
                }
            }
        }

        /// <summary>
        /// Two-part offer text. Each variant holds exactly one '#', so splitting on it gives two
        /// pieces in every language; in English these are "Twice More" and "On First Buy!".
        /// </summary>
        public static string Offer1stBuy
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Спец.цена:#к первой покупке!";
                    case Deutsch:
                        return "Zweimal mehr#Zum ersten Mal!";
                    case Portugal:
                        return "Mais duas vezes#Pela primeira vez";
                    case Turkish:
                        return "İki kere daha#İlk kez";
                    case French:
                        return "Deux fois plus#La première fois";
                    case Spanish:
                        return "¡Dos veces más#en la primera compra!";
                    default:
                        return "Twice More#On First Buy!";
                }
            }
        }

        /// <summary>
        /// Translated "Empty" label, not an empty string; it is unrelated to string.Empty.
        /// </summary>
        public static string Empty
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Свободно";
                    case Deutsch:
                        return "Leer";
                    case Portugal:
                        return "Vazio";
                    case Turkish:
                        return "Boş";
                    case French:
                        return "Vide";
                    case Spanish:
                        return "Vacío";
                    default:
                        return "Empty";
                }
            }
        }

        /// <summary>
        /// Heading about how to move, ending with a colon in every language except Portuguese.
        /// </summary>
        public static string TutorialMoveObjectTitle
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Как подвинуть:";
                    case Deutsch:
                        return "Wie man sich bewegt:";
                    case Portugal:
                        return "Como se movimentar";
                    case Turkish:
                        return "Nasıl hareket edilir:";
                    case French:
                        return "Comment bouger:";
                    case Spanish:
                        return "Cómo mover:";
                    default:
                        return "How to move:";
                }
            }
        }

        /// <summary>
        /// Label for refilling fuel; the English text is title-cased as "Fuel Refill".
        /// </summary>
        public static string Refill
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Пополнить топливо";
                    case Deutsch:
                        return "Nachfüllen von Kraftstoff";
                    case Portugal:
                        return "Reabastecimento de combustível";
                    case Turkish:
                        return "Yakıt doldurma";
                    case French:
                        return "Recharge de carburant";
                    case Spanish:
                        return "Recarga de combustible";
                    default:
                        return "Fuel Refill";
                }
            }
        }

        /// <summary>
        /// Single-word label for a reward in every language.
        /// </summary>
        public static string Reward
        {
            get
            {
                switch (Language)
                {
                    case Russian:
                        return "Награда";
                    case Deutsch:
                        return "Belohnung";
                    case Portugal:
                        return "Recompensa";
                    case Turkish:
                        return "Ödül";
                    case French:
                        return "Récompense";
                    case Spanish:
                        return "Recompensa";
                    default:
                        return "Reward";
                }
            }
        }

        /// <summary>
        /// Explains that the game is online and needs an Internet connection to enter the player's
        /// city, then asks the player to check the connection and try again.
        /// </summary>
        public static string NetworkWarningText
        {
            get
            {
                switch(Language)
                {
                    case Russian:
                        return "Это сетевая игра, и чтобы зайти в ваш город, ей нужно подключение к Интернет. Проверьте подключение и попробуйте снова!";
                    case Deutsch:
                        return "Dies ist ein Online-Spiel, und um Ihre Stadt zu betreten, ist eine Internetverbindung erforderlich. Überprüfen Sie die Verbindung und versuchen Sie es erneut.";
                    case Portugal:
                        return "Este é um jogo online e, para entrar na sua cidade, ele precisa de uma conexão com a Internet. Verifique a conexão e tente novamente!";
                    case Turkish:
                        return "Bu çevrimiçi bir oyundur ve şehrinize girmek için İnternet bağlantısına ihtiyaç duyar. Bağlantıyı kontrol edip tekrar deneyin!";
                    case French:
                        return "Ceci est un jeu en ligne et, pour entrer dans votre ville, il faut une connexion Internet. Vérifiez la connexion et réessayez!";
                    case Spanish:
                        return "Este es un juego en línea, y para ingresar a tu ciudad, necesita una conexión a Internet. Compruebe la conexión y vuelva a intentarlo!";
                    default:
                        return "This is an online game, and in order to enter your city, it needs an Internet connection. Check the connection and try again!";
                }
            }
        }
    }
}
