/*
 * Holds the localised interface strings and the integer ids that index them. gaszStrings is one
 * flat array of seven blocks of 45 strings, one block per locale, in the order of LOCALES and
 * gaszLocales. Within a block, the ids below pick an entry. Help, credits and messages are
 * addressed by a FIRST id plus a line count, which together mark a run of consecutive entries.
 */
namespace CyroRo
{
    public class Text
    {
        /// <summary>
        /// Locale codes; the position in this array is the locale index, which chooses a block of
        /// gaszStrings and a display name in gaszLocales.
        /// </summary>
        public static string[] LOCALES = { "en", "de", "es", "fr", "it", "nl", "pt" };
        /// <summary>
        /// Matches the seven entries of LOCALES and gaszLocales and the seven string blocks.
        /// </summary>
        public static int NUM_LOCALES = 7;

        /// <summary>
        /// Ids 0 to 5 are the yes, no, quit, paused, continue and level-select prompts, the first
        /// six strings of each block.
        /// </summary>
        public static int STR_YES = 0;
        public static int STR_NO = 1;
        public static int STR_QUIT_CURR_GAME = 2;
        public static int STR_PAUSED = 3;
        public static int STR_CONTINUE = 4;
        public static int STR_SELECT_LEVEL = 5;

        /// <summary>
        /// Main menu entries run from id 6, and STR_START_GAME shares that value, so the first menu
        /// item is the start entry; ids up to 14 also cover the select, back, pause and high score
        /// labels.
        /// </summary>
        public static int STR_GAME_MENU_FIRST = 6;
        public static int STR_START_GAME = 6;
        public static int STR_OPTIONS = 7;
        public static int STR_HELP = 8;
        public static int STR_CREDITS = 9;
        public static int STR_EXIT = 10;
        public static int STR_SELECT = 11;
        public static int STR_BACKUP = 12;
        public static int STR_PAUSE = 13;
        public static int STR_HIGHSCORES = 14;

        /// <summary>
        /// Options entries begin at id 15 with the language label; ids 19 and 20 are the on and off
        /// values.
        /// </summary>
        public static int STR_OPTIONS_MENU_FIRST = 15;
        public static int STR_LANGUAGE = 15;
        public static int STR_MUSIC = 16;
        public static int STR_SFX = 17;
        public static int STR_VIBRATE = 18;
        public static int STR_ON = 19;
        public static int STR_OFF = 20;

        /// <summary>
        /// Help text is a run of NUM_HELP_LINES entries from id 21, covering ids 21 to 26 with the
        /// heading first.
        /// </summary>
        public static int STR_HELP_FIRST = 21;
        /// <summary>
        /// Credits run for NUM_CREDITS_LINES entries, ids 27 to 31, heading first.
        /// </summary>
        public static int STR_CREDITS_FIRST = 27;

        public static int STR_START_FIRST = 32;
        /// <summary>
        /// Three start lines, so this run ends at id 34.
        /// </summary>
        public static int NUM_START_LINES = 3;

        public static int STR_COMPLETE_FIRST = 35;
        /// <summary>
        /// Completion messages take ids 35 to 44, the last entries of each block.
        /// </summary>
        public static int NUM_COMPLETE_LINES = 10;

        /// <summary>
        /// These counts must match the runs laid out in every block: six help lines and five
        /// credits lines.
        /// </summary>
        public static int NUM_HELP_LINES = 6;
        public static int NUM_CREDITS_LINES = 5;
        /// <summary>
        /// Entries per locale block; the last run ends at 35+10-1=44, so every id stays below 45.
        /// </summary>
        public static int NUM_STRS = 45;

        /// <summary>
        /// Display names for the language option, in the same order as LOCALES.
        /// </summary>
        public static string[] gaszLocales = {"English","Deutsch","Espanol","Francais","Italiano","Nederlands","Portugues"};
        /// <summary>
        /// Locale index times NUM_STRS plus an id gives an entry: STR_NO in the French block,
        /// locale 3, sits at 3*45+1=136 and reads Non. Each block has to keep exactly 45 entries in
        /// id order, because a missing or extra string shifts every later locale. Several blocks
        /// keep English text for the start and completion messages.
        /// </summary>
        public static string[] gaszStrings = {
            "Yes","No","Quit Game","Paused","Continue","Select Level",
            "New Game","Options","Help","Credits","Exit",
            "Select","Back","Pause","High Scores","",
            "Music","SFX","Vibrate",
            "On","Off",
            "Help","Move Evdenia using 2,4,6,8 or thumbpad",
            "Rescue the Evdenia Babies then head for Exit",
            "Avoid the Vernimb, Count Grabula and Sir Cooler!","","",
            "Credits","Code: Sam Porter","GFX: Alex Moor",
            "SFX: Jo Fenwick","www.studio.example",
            "Ready?","Here we go!","Push Time!","Way Cool!",
            "Pushtastic!","Wangdandoodee!","Evdeniaastic!",
            "Go Evdenia Go!!","Wicked!","Nicely Played!",
            "Fab and Groovy!","You Hero!","Yowzers!",

            // German
             "Ja","Nein","Abbrechen","Unterbr","Weiter","Wahlen Karte",
            "Neus Spiel","Optionen","Hilfe","Credits","Verl",
            "Wahlen","Zuruck","Pause","Highscores","",
            "Musik","SFX","Vibration",
            "An","Aus",
            "Hilfe","Verschieben Sie Evdenia mit 2.4.6.8 oder Daumenauflage",
            "Retten Sie die Evdenia Babys vorangehen dann fur Ausgang",
            "Vermeiden Sie das Vernimb, Count Grabula und Sir Cooler!","","",
            "Credits","Code: Sam Porter","GFX: Alex Moor",
            "SFX: Jo Fenwick","www.studio.example",
            "Ready?","Here we go!","Push Time!","Way Cool!",
            "Pushtastic!","Wangdandoodee!","Evdeniaastic!",
            "Go Evdenia Go!!","Wicked!","Nicely Played!",
            "Fab and Groovy!","You Hero!","Yowzers!",
            // Spanish
            "Si","No","Abandonar","Pausa","Continuar","Selec Nivel",
            "Neuva Partida","Opciones","Ayuda","Creditos","Salir",
            "Selec","Atras","Pausa","Mejores Puntos","",
            "Musica","Sonido","Vibracion",
            "Activar","Desactiv",
            "Ayuda","Mueva Evdenia usando 2.4.6.8 o el cojin del pulgar",
            "Rescate a bebes de Evdenia entonces dirigen hacia salida",
            "Evite el Vernimb, Count Grabula y Sir Cooler!","","",
            "Creditos","Code: Sam Porter","GFX: Alex Moor",
            "SFX: Jo Fenwick","www.studio.example",
            "Ready?","Here we go!","Push Time!","Way Cool!",
            "Pushtastic!","Wangdandoodee!","Evdeniaastic!",
            "Go Evdenia Go!!","Wicked!","Nicely Played!",
            "Fab and Groovy!","You Hero!","Yowzers!",
            // French
            "Oui","Non","Quitter Partie","Pause","Continuer","Select Niveau",
            "Nouvelle Partie","Options","Aide","Credits","Quitter",
            "Select","Retour","Pause","Meilleurs Scores","",
            "Musique","SFX","Vibration",
            "On","Off",
            "Aide","Deplacez Evdenia en utilisant 2.4.6.8 ou garniture de pouce",
            "Sauvez les bebes de Evdenia se dirigent alors pour la sortie",
            "Evitez le Vernimb, Count Grabula et Sir Cooler!","","",
            "Credits","Code: Sam Porter","GFX: Alex Moor",
            "SFX: Jo Fenwick","www.studio.example",
            "Ready?","Here we go!","Push Time!","Way Cool!",
            "Pushtastic!","Wangdandoodee!","Evdeniaastic!",
            "Go Evdenia Go!!","Wicked!","Nicely Played!",
            "Fab and Groovy!","You Hero!","Yowzers!",
            // Italian
            "Si","No","Esci dal Gioco","In Pausa","Continua","Seleziona Livello",
            "Nuova Partita","Opzioni","Guida","Ringraz","Esci",
            "Seleziona","Indietro","Pausa","Punteggi Alti","",
            "Musica","SFX","Vibra",
            "On","Off",
            "Guida","Sposti Evdenia usando 2.4.6.8 o il rilievo del pollice",
            "Salvi i bambini di Evdenia allora dirigono per l'uscita",
            "Eviti il Vernimb, Count Grabula e Sir Cooler!","","",
            "Ringraz","Code: Sam Porter","GFX: Alex Moor",
            "SFX: Jo Fenwick","www.studio.example",
            "Ready?","Here we go!","Push Time!","Way Cool!",
            "Pushtastic!","Wangdandoodee!","Evdeniaastic!",
            "Go Evdenia Go!!","Wicked!","Nicely Played!",
            "Fab and Groovy!","You Hero!","Yowzers!",
            // Dutch
            "Ja","Nee","Spel Verlaten","Pauze","Doorspelen","Selecteren Livello",
            "Niew Spel","Opties","Help","Credits","Verlaten",
            "Selecteren","Terug","Pauze","Hoogste Punten","",
            "Muziek","SFX","Trilfunctie",
            "Aan","Uit",
            "Help","Beweging Evdenia 2.4.6.8 gebruiken of duimstootkussen die",
            "Red de Babys Evdenia dan leiden voor Uitgang",
            "Vermijd Vernimb, Count Grabula en de Sir Cooler!","","",
            "Credits","Code: Sam Porter","GFX: Alex Moor",
            "SFX: Jo Fenwick","www.studio.example",
            "Ready?","Here we go!","Push Time!","Way Cool!",
            "Pushtastic!","Wangdandoodee!","Evdeniaastic!",
            "Go Evdenia Go!!","Wicked!","Nicely Played!",
            "Fab and Groovy!","You Hero!","Yowzers!",
            // Portugese
            "Sim","Nao","Sair do Jogo","Em Pausa","Continuar","Seleccionar Nivel",
            "Novo Jogo","Opcoes","Ajuda","Creditos","Sair",
            "Seleccionar","Voltar","Pausa","Melhores Pontos","",
            "Musica","SFX","Vibrar",
            "Activ","Desactiv",
            "Ajuda","Mova Evdenia usando 2.4.6.8 ou almofada do polegar",
            "Salve os bebes de Evdenia dirigem entao para a saida",
            "Evite o Vernimb, Count Grabula e Sir Cooler!","","",
            "Creditos","Code: Sam Porter","GFX: Alex Moor",
            "SFX: Jo Fenwick","www.studio.example",
            "Ready?","Here we go!","Push Time!","Way Cool!",
            "Pushtastic!","Wangdandoodee!","Evdeniaastic!",
            "Go Evdenia Go!!","Wicked!","Nicely Played!",
            "Fab and Groovy!","You Hero!","Yowzers!"
        };
    }
}
