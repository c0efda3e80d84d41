<?xml version="1.0"?>
<XML>
<RESULTS>
<LISTING><TITLE>Cue Sticks</TITLE><DESCRIPTION>Cues for every player</DESCRIPTION><REDIRECT>http://ads.example/cues?a=1&amp;b=2</REDIRECT><BID>0.20</BID></LISTING>
<LISTING><TITLE>Pool Tables</TITLE><DESCRIPTION>Tables in all sizes</DESCRIPTION><REDIRECT>http://ads.example/tables</REDIRECT><BID>0.35</BID></LISTING>
</RESULTS>
</XML>
